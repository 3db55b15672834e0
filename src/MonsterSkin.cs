/*
 * Asset holding one monster's sprite lists per body part and startImproves, whose first three
 * entries MonstersManager reads as starting damage, health and speed.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Monster", menuName = "MonstersSkin")]
public class MonsterSkin : ScriptableObject
{
    public string name;
    public List<Sprite> sprDamage = new List<Sprite>();
    public List<Sprite> sprBody = new List<Sprite>();
    public List<Sprite> sprSpeed = new List<Sprite>();
    public List<Sprite> sprTail = new List<Sprite>();
    public List<int> startImproves = new List<int>();
}
