/*
 * Keeps a static link to itself and sets the player animator's isMove flag when movement starts or
 * stops.
 */
using UnityEngine;

public class AnimController : MonoBehaviour
{
    public static AnimController LinkOnObj;

    // Аниматор игрока
    public Animator playerAnimator;

    void Awake()
    {
        LinkOnObj = this;
    }

    // Анимация движения игрока
    public void playerMoveAnimation(bool move)
    {
        playerAnimator.SetBool("isMove", move);
    }
}
