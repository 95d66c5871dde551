/*
 * Scrolls three background pieces left each frame. OnEnable places them at x 30, 105 and 170 and
 * marks the first as nearest. Once the nearest passes x -50, it jumps to x 150 and the next piece
 * becomes nearest, in a fixed 01→02→03 cycle.
 */
using UnityEngine;

public class BackGroundLoop : MonoBehaviour {
	public Transform obj01;
	public Transform obj03;
	public Transform obj02;
	private Transform nearTrans;

	public float speed = 0.35f;

	void OnEnable()
	{
		obj01.localPosition = new Vector3(30f, 0f, 0f);
		obj02.localPosition = new Vector3(105f, 0f, 0f);
		obj03.localPosition = new Vector3(170f, 0f, 0f);

		nearTrans = obj01;
	}

	void Update() {
		float nowDelta = Time.deltaTime * speed;
		obj01.Translate(-nowDelta, 0f, 0f);
		obj02.Translate(-nowDelta, 0f, 0f);
		obj03.Translate(-nowDelta, 0f, 0f);

		if(nearTrans.localPosition.x < -50f)
		{
			nearTrans.localPosition = new Vector3(150f, 0f, 0f);

			if(nearTrans == obj01)
			{
				nearTrans = obj02;
			}
			else if(nearTrans == obj02)
			{
				nearTrans = obj03;
			}
			else if(nearTrans == obj03)
			{
				nearTrans = obj01;
			}
		}
	}
}
