/*
 * Holds a bot's six skin renderers, its health bar and its current and maximum health; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [Header("Skin")]
    public SpriteRenderer sprDamageLeft;
    public SpriteRenderer sprDamageRight;
    public SpriteRenderer sprBody;
    public SpriteRenderer sprSpeedLeft;
    public SpriteRenderer sprSpeedRight;
    public SpriteRenderer sprTail;

    // Полоса здоровья над врагом
    public RectTransform trsHealthBar;

    public float eHealth;
    public float eMaxHealth;
}
