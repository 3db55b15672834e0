/*
 * Static store for the active edition, F2P or Premium (F2P by default as the first enum value),
 * with each edition's name and bundle ID.
 */
using UnityEngine;

public class VersionControl
{
    public enum eVersion { F2P, Premium };
    public static eVersion Version;
    public static string F2PName = "Spore Monsters.io";
    public static string PremiumName= "Spore Monsters.io Premium";
    public static string F2PBundleID = "com.elnevio.claw.io.spore";
    public static string PremiumBundleID = "com.elvarex.sporemonsters.premium";
}
