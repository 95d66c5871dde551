using UnityEngine;

// 커스터마이즈 목록의 한 페이지. 아래에 있는 터렛 버튼들의 드래그 가능 여부를 갱신한다.
public class ScrollObject : MonoBehaviour
{
    /// <summary>
    /// GetComponentsInChildren also returns a CustomizeBtnCheck on this object itself.
    /// </summary>
    public void RefreshCanDragDrop()
    {
        // 꺼진 버튼은 OnEnable 에서 스스로 갱신함
        foreach (CustomizeBtnCheck btn in GetComponentsInChildren<CustomizeBtnCheck>())
        {
            btn.RefreshCanDragDrop();
        }
    }
}
