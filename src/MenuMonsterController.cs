using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references to the menu monster's part sprites and its root object. It has no logic of its
/// own.
/// </summary>
public class MenuMonsterController : MonoBehaviour {

    // Спрайт повреждения слева
    public SpriteRenderer sprDamageLeft;
    // Спрайт повреждения справа
    public SpriteRenderer sprDamageRight;
    // Спрайт тела
    public SpriteRenderer sprBody;
    // Спрайт скорости слева
    public SpriteRenderer sprSpeedLeft;
    // Спрайт скорости справа
    public SpriteRenderer sprSpeedRight;
    // Спрайт хвоста
    public SpriteRenderer sprTail;

    // Объект монстра, скрываемый в меню улучшения
    public GameObject objUIMonster;
}
