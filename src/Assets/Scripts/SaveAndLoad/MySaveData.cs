/*
 * Holds one player's saved progress as a serializable value type: currency, a level and an unlock
 * flag per turret, score and wave records, sound settings and boss-clear data. Progress and
 * purchase fields use the anti-cheat library's Obscured types, which keep their values encoded in
 * memory. The record arrays, sound flags and clear data stay plain types. ToString builds a
 * multi-line debug dump of some of these fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public struct MySaveData
{
    public ObscuredBool isRemoveAds;

    /// <summary>
    /// Decimal keeps currency sums free of the rounding that float arithmetic would add.
    /// </summary>
    public ObscuredDecimal coin;        // 재화
    public ObscuredInt normalSingle_Level;      // 터렛 레벨
    public ObscuredInt normalMultiple_Level;
    public ObscuredInt shove_Level;
    public ObscuredInt shoveAttack_Level;
    public ObscuredInt drill_Level;
    public ObscuredInt guideSingle_Level;
    public ObscuredInt guideMultiple_Level;
    public ObscuredInt smite_Level;
    public ObscuredInt splash_Level;
    public ObscuredInt melee_Level;
    public ObscuredInt crowdControl_Level;
    public ObscuredInt laser_Level;
    public ObscuredInt iceSlow_Level;
    public ObscuredInt gravity_Level;
    public ObscuredInt pass_Level;
    public ObscuredInt y_Level;
    public ObscuredInt percent_Level;
    public ObscuredInt airExplo_Level;
    public ObscuredInt airDot_Level;
    public ObscuredInt flyTrap_Level;
    public ObscuredInt allKill_Level;
    public ObscuredInt airbomb_Level;
    public ObscuredInt mine_Level;
    public ObscuredInt flame_Level;
    public ObscuredInt rotateLaser_Level;

    /// <summary>
    /// Arrays are reference types, so a default struct holds null here until they are assigned, and
    /// copying the struct copies only the reference, so both copies share one array.
    /// </summary>
    public int[] highScore;      // 기록 - 스코어
    public int[] highWave;       // 기록 - 라운드

    public ObscuredBool normalSingle_IsHave;     // 무기 해금
    public ObscuredBool normalMultiple_IsHave;
    public ObscuredBool shove_IsHave;
    public ObscuredBool shoveAttack_IsHave;
    public ObscuredBool drill_IsHave;
    public ObscuredBool guideSingle_IsHave;
    public ObscuredBool guideMultiple_IsHave;
    public ObscuredBool smite_IsHave;
    public ObscuredBool splash_IsHave;
    public ObscuredBool melee_IsHave;
    public ObscuredBool crowdControl_IsHave;
    public ObscuredBool laser_IsHave;
    public ObscuredBool iceSlow_IsHave;
    public ObscuredBool gravity_IsHave;
    public ObscuredBool pass_IsHave;
    public ObscuredBool y_IsHave;
    public ObscuredBool percent_IsHave;
    public ObscuredBool airExplo_IsHave;
    public ObscuredBool airDot_IsHave;
    public ObscuredBool flyTrap_IsHave;
    public ObscuredBool allKill_IsHave;
    public ObscuredBool airbomb_IsHave;
    public ObscuredBool mine_IsHave;
    public ObscuredBool flame_IsHave;
    public ObscuredBool rotateLaser_IsHave;

    public ObscuredBool isBuyCoin2Multi;

    /// <summary>
    /// These settings and the boss-clear fields are plain types, so unlike the Obscured fields they
    /// are held in memory unencoded.
    /// </summary>
    public bool isSoundOn;
    public bool isMusicOn;

    public bool killUniqueBoss;     // 보스 잡았음?
    public float myClearTime;   // 클리어 시간
    public int bestWaveInNormalMode;
    public ObscuredBool moon_IsHave;
    public ObscuredInt moon_Level;
    public ObscuredInt planet_Level;

    /// <summary>
    /// Lists coin, the levels from normalSingle through laser, then planet and moon, and only the
    /// normalSingle unlock flag, one "name: value" pair per line; the remaining levels and flags,
    /// the records and turrets are left out.
    /// </summary>
    public override string ToString()
    {
        return "" +
            "coin: " + coin.ToString() + "\n" +
            "normalSingle_Level: " + normalSingle_Level.ToString() + "\n" +
            "normalMultiple_Level: " + normalMultiple_Level.ToString() + "\n" +
            "shove_Level: " + shove_Level.ToString() + "\n" +
            "shoveAttack_Level: " + shoveAttack_Level.ToString() + "\n" +
            "drill_Level: " + drill_Level.ToString() + "\n" +
            "guideSingle_Level: " + guideSingle_Level.ToString() + "\n" +
            "guideMultiple_Level: " + guideMultiple_Level.ToString() + "\n" +
            "smite_Level: " + smite_Level.ToString() + "\n" +
            "splash_Level: " + splash_Level.ToString() + "\n" +
            "melee_Level: " + melee_Level.ToString() + "\n" +
            "crowdControl_Level: " + crowdControl_Level.ToString() + "\n" +
            "laser_Level: " + laser_Level.ToString() + "\n" +
            "planet_Level: " + planet_Level.ToString() + "\n" +
            "moon_Level: " + moon_Level.ToString() + "\n" +

            "normalSingle_IsHave: " + normalSingle_IsHave.ToString() + "\n";
    }

    /// <summary>
    /// Like the record arrays, this is null in a default struct and is shared between copies of the
    /// struct.
    /// </summary>
    public ETURRET[] turrets;
}
