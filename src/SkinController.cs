/*
 * Holds the sprite sets for each selectable monster skin and dresses the player, an enemy or the
 * menu monster with parts chosen by upgrade level. Start loads the lists of the skin saved under
 * "lastMonster". changeSkin picks which renderers to update from the object's tag, places the
 * parts at fixed offsets and depths, then assigns sprites. ChangeSkin swaps in another skin's
 * lists and reapplies them using the renderers and indices cached by the latest changeSkin call,
 * so changeSkin must have run at least once before it. Link is set in Awake for static access.
 */
using System.Collections.Generic;
using UnityEngine;


public class SkinController : MonoBehaviour
{
    public static SkinController Link;

	/// <summary>
	/// Renderers cached by the latest changeSkin call and reused by ChangeSkin.
	/// </summary>
	SpriteRenderer objSprDamageLeft;
	SpriteRenderer objSprDamageRight;
	SpriteRenderer objSprSpeedLeft;
	SpriteRenderer objSprSpeedRight;
	public SpriteRenderer objSprTail;
	SpriteRenderer objSprBody;

    /// <summary>
    /// Lists for the active skin, replaced by Start and ChangeSkin from monsterSkins.
    /// </summary>
    public List<Sprite> sprDamage = new List<Sprite>();
    public List<Sprite> sprBody = new List<Sprite>();
    public List<Sprite> sprSpeed = new List<Sprite>();
    public List<Sprite> sprTail = new List<Sprite>();
    public List<MonsterSkin> monsterSkins = new List<MonsterSkin>();

    /// <summary>
    /// Sprite indices computed from upgrade levels, kept so ChangeSkin can reapply them.
    /// </summary>
    int elem_dmg_index, elem_body_index, elem_speed_index;

    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        // Defaults to 0, the first skin, when nothing has been saved yet.
        int lastSkin = PlayerPrefs.GetInt("lastMonster");
        sprDamage = monsterSkins[lastSkin].sprDamage;
        sprBody = monsterSkins[lastSkin].sprBody;
        sprSpeed = monsterSkins[lastSkin].sprSpeed;
        sprTail = monsterSkins[lastSkin].sprTail;
    }

    public void changeSkin(GameObject objMonster, int impro_damage, int impro_body, int impro_speed)
	{
        float layer_aim = 0f; float layer_body = 0f;
		//Берём элементы по 3 улучшения!!!
		elem_dmg_index   = Mathf.FloorToInt(impro_damage / 3);
		elem_body_index  = Mathf.FloorToInt(impro_body   / 3);
		elem_speed_index = Mathf.FloorToInt(impro_speed  / 3);

		if(objMonster.tag == "Player")
		{
			objSprBody 		 = GameLogic.LinkOnObj.plController.sprBody;
			objSprDamageLeft = GameLogic.LinkOnObj.plController.sprDamageLeft;
			objSprDamageRight= GameLogic.LinkOnObj.plController.sprDamageRight;
			objSprSpeedLeft  = GameLogic.LinkOnObj.plController.sprSpeedLeft;
			objSprSpeedRight = GameLogic.LinkOnObj.plController.sprSpeedRight;
			objSprTail		 = GameLogic.LinkOnObj.plController.sprTail;
			// layer_aim sets the z of the claw and leg parts, and layer_body sets the tail's z.
			// Its sign depends on which skin is saved.
			layer_aim = 0.1f;
            if(PlayerPrefs.GetInt("lastMonster") == 1) //Пёс
            {
                layer_body = -0.1f;
            }
            else //Кот
            {
                layer_body = 0.1f;
            }
		}else if(objMonster.tag == "Enemy")
		{
			// Enemies supply their own renderers through their EnemyController component, with the
			// same depths as the player.
			EnemyController objEnemyController 	= objMonster.GetComponent<EnemyController>();
			objSprBody 		 = objEnemyController.sprBody;
			objSprDamageLeft = objEnemyController.sprDamageLeft;
			objSprDamageRight= objEnemyController.sprDamageRight;
			objSprSpeedLeft  = objEnemyController.sprSpeedLeft;
			objSprSpeedRight = objEnemyController.sprSpeedRight;
			objSprTail		 = objEnemyController.sprTail;
			layer_aim = 0.1f;
            if(PlayerPrefs.GetInt("lastMonster") == 1) //Пёс
            {
                layer_body = -0.1f;
            }
            else //Кот
            {
                layer_body = 0.1f;
            }
		}else if(objMonster.tag == "MenuMonster")
		{
			objSprBody 		 = GameLogic.LinkOnObj.menuMonsterController.sprBody;
			objSprDamageLeft = GameLogic.LinkOnObj.menuMonsterController.sprDamageLeft;
			objSprDamageRight= GameLogic.LinkOnObj.menuMonsterController.sprDamageRight;
			objSprSpeedLeft  = GameLogic.LinkOnObj.menuMonsterController.sprSpeedLeft;
			objSprSpeedRight = GameLogic.LinkOnObj.menuMonsterController.sprSpeedRight;
			objSprTail		 = GameLogic.LinkOnObj.menuMonsterController.sprTail;
			// The menu monster uses the opposite depth signs from the in-game monsters.
			layer_aim = -0.1f;
            if(PlayerPrefs.GetInt("lastMonster") == 1) //Пёс
            {
                //ПОД Монстром
                layer_body = 0.1f;
            }
            else //Кот
            {
                layer_body = -0.1f;
            }
		}else{return;}

		// The left and right parts are mirrored in x around the body centre.
		objSprDamageLeft.gameObject.transform.localPosition 	= new Vector3(-0.398f, 	0.133f, 	layer_aim);
		objSprDamageRight.gameObject.transform.localPosition 	= new Vector3( 0.398f, 	0.133f, 	layer_aim);
		objSprSpeedLeft.gameObject.transform.localPosition 		= new Vector3(-0.199f, -0.405f, 	layer_aim);
		objSprSpeedRight.gameObject.transform.localPosition 	= new Vector3( 0.199f, -0.406f, 	layer_aim);
		objSprTail.gameObject.transform.localPosition 			= new Vector3(-0.002f, -0.598f, 	 layer_body);


		objSprDamageLeft.sprite = sprDamage[elem_dmg_index];				objSprDamageRight.sprite = sprDamage[elem_dmg_index];
		objSprBody.sprite 		= sprBody[elem_body_index];
		objSprSpeedLeft.sprite 	= sprSpeed[elem_speed_index];				objSprSpeedRight.sprite = sprSpeed[elem_speed_index];
		// The tail follows the speed upgrade, not a separate level.
		objSprTail.sprite 		= sprTail[elem_speed_index];
	}

    /// <summary>
    /// Keeps the current renderers and upgrade indices and only swaps the art. It does not move
    /// parts or change their depths.
    /// </summary>
    public void ChangeSkin(int lastSkin)
    {
        sprDamage = monsterSkins[lastSkin].sprDamage;
        sprBody = monsterSkins[lastSkin].sprBody;
        sprSpeed = monsterSkins[lastSkin].sprSpeed;
        sprTail = monsterSkins[lastSkin].sprTail;

        objSprDamageLeft.sprite = sprDamage[elem_dmg_index];				objSprDamageRight.sprite = sprDamage[elem_dmg_index];
		objSprBody.sprite 		= sprBody[elem_body_index];
		objSprSpeedLeft.sprite 	= sprSpeed[elem_speed_index];				objSprSpeedRight.sprite = sprSpeed[elem_speed_index];
		objSprTail.sprite 		= sprTail[elem_speed_index];
    }
}
