/// <summary>
/// Tuning values. The improvement coefficients and start parameters are set by MonstersManager
/// from Remote Settings for the chosen monster.
/// </summary>
public static class All_Variables
{
    // Игровое поле
    public static int widthWorldField = 40;
    public static int heightWorldField = 40;

    // Магазин
    public static int shopImproCost = 100;

    // Временное ускорение (секунды)
    public static float temporalSpeedTime = 3f;
    public static float temporalSpeedCoolDown = 10f;

    // Награда за еду
    public static int varAddExpForEat = 10;
    public static int varAddHealthForEat = 2;
    public static int varAddExpForMonster = 50;

    // Из Remote Settings
    public static float improDamageCoef;
    public static float improHealthCoef;
    public static float improSpeedCoef;
    public static int standartPlayerDamage;
    public static int standartMaxHp;
    public static int standartSpeed;
}
