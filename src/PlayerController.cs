/*
 * Moves the player's body every frame from the on-screen joystick axes, turns it to face the stick
 * direction, and runs a temporary speed boost with its own cooldown and a fill indicator. Movement
 * and the boost timers run only while GameLogic reports the game interface. Trigger contacts with
 * food add health and experience, and staying inside a death zone ends the round through
 * OnPlayerDeath. That method also resets the death-zone spawner and the boost, and may show an
 * interstitial ad. useTempSpeed starts a boost, and Update then counts down both its duration and
 * its cooldown.
 */
using UnityEngine;
using UnityEngine.UI;



public class PlayerController : MonoBehaviour
{
    [Header("Skin")]
    public SpriteRenderer sprDamageLeft;
    public SpriteRenderer sprDamageRight;
    public SpriteRenderer sprBody;
    public SpriteRenderer sprSpeedLeft;
    public SpriteRenderer sprSpeedRight;
    public SpriteRenderer sprTail;

    //physics
    [Header("Physics")]
    public Rigidbody2D rBody;
    public Transform bodyTransform;
    public Transform playerTransform;

    //player params
    [Header("Player params")]
    public float pHealth;
    public float pMaxHealth { get; set; }
    public int pExp { get; set; }
    [Range(0, 17)]
    public int pImprDamage;
    [Range(0, 17)]
    public int pImprHealth;
    [Range(0, 17)]
    public int pImprSpeed;
    [Space(20)]
    public int plLevel;

    //other
    [Header("Other")]   
    public Image objTmpSpeedAvailable;
    public GameObject objParticleBubbles;


    /// <summary>
    /// Scales the displacement that Update adds once per frame. Time.deltaTime is not applied, so
    /// the distance covered per second follows the frame rate.
    /// </summary>
    public float multiply = 0.01f;
    [HideInInspector]
    public float oldAngleRoatate = 90f;
    /// <summary>
    /// Seconds of boost left; only counted down while TempSpeedCoef is above 1.
    /// </summary>
    private float TempSpeedTimer = 0f;
    /// <summary>
    /// Seconds until the boost can be used again; Update also uses it to drive the indicator fill.
    /// </summary>
    private float TempSpeedCoolDown = 0f;
    /// <summary>
    /// Speed multiplier: 1 normally and 1.5 during a boost.
    /// </summary>
    private float TempSpeedCoef = 1f;

    public EnemyController botThatPursuit;

    void Start()
    {
        pMaxHealth = 100;
        GameLogic.LinkOnObj.setPlayerHealth(100);
        objTmpSpeedAvailable.fillAmount = 1.0f;
    }

    void Update()
    {
        //Если не в игре, то вообще не делать ничего (движение и так далее)
        if(GameLogic.LinkOnObj.getGameStatus()!=GameLogic.INTERFACE_GAME){return;}

        Vector3 pos = bodyTransform.position;
        // Speed grows linearly with the upgrade level: with an illustrative improSpeedCoef of 0.1,
        // pImprSpeed 2 gives a factor of 1.2, and a boost raises it to 1.8.
        Vector2 position = new Vector2(pos.x,pos.y) + new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical")) * All_Variables.standartSpeed * (1 + pImprSpeed * All_Variables.improSpeedCoef) * multiply * TempSpeedCoef;
        float angle;
        // With the stick centred, Atan2(0, 0) would give 0 and snap the body to face right, so the
        // last angle is kept instead.
        if (CnControls.CnInputManager.GetAxis("Vertical") == 0f && CnControls.CnInputManager.GetAxis("Horizontal") == 0f)
        {
            angle = oldAngleRoatate;
            AnimController.LinkOnObj.playerMoveAnimation(false);
        }
        else
        {
            angle = Mathf.Atan2(CnControls.CnInputManager.GetAxis("Vertical"), CnControls.CnInputManager.GetAxis("Horizontal")) * Mathf.Rad2Deg;
            oldAngleRoatate = angle;
            AnimController.LinkOnObj.playerMoveAnimation(true);
        }

        rBody.MovePosition(position);
        // The -90 aligns the sprite's up direction with the movement: pushing straight up gives an
        // angle of 90 and a rotation of 0.
        bodyTransform.eulerAngles = new Vector3(0, 0, angle - 90);

        // The boost ends on the first frame after the timer reaches zero or below.
        if(TempSpeedCoef>1f)
        {
            if(TempSpeedTimer>0.0f)
            {
                TempSpeedTimer -= Time.deltaTime;
            }else
            {
                TempSpeedCoef = 1f;
            }
        }

        if(TempSpeedCoolDown>0.0f)
        {
            TempSpeedCoolDown -= Time.deltaTime;
            // Example: with a 10 s cooldown and 4 s left, the fill is 1 - 4/10 = 0.6.
            objTmpSpeedAvailable.fillAmount = 1.0f - TempSpeedCoolDown / All_Variables.temporalSpeedCoolDown;
        }else if(TempSpeedCoolDown < 0.0f)
        {
            objTmpSpeedAvailable.fillAmount = 1.0f;
            TempSpeedCoolDown = 0.0f;
            GameLogic.LinkOnObj.InterfController.btnTempSpeed.interactable = true;
        }

        
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        // Both tags go to eatFood, which tells them apart.
        if (trigger.gameObject.tag == "Food" ){eatFood(trigger.gameObject);}
 		if(trigger.gameObject.tag == "FoodMonster"){eatFood(trigger.gameObject);}
    }
    void OnTriggerStay2D(Collider2D trigger)
    {
        if (trigger.gameObject.tag == "DeathZone")
        {
            OnPlayerDeath();
        }
    }

    public void OnPlayerDeath()
    {
        GameManager.Link.RecoverGameButton();
        SpawnerDeadZone.Link.DeleteDeadZone();
        SpawnerDeadZone.Link.ResetTimer();
        FBAnalyticsManager.Link.EndGameResetBoolean();
        GameLogic.LinkOnObj.showInterface(GameLogic.INTERFACE_END_GAME);
        GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_END_GAME);
        AnimController.LinkOnObj.playerMoveAnimation(false);

        // Below zero, so the next round's first frame re-enables the boost button; a running boost
        // ends with the round.
        TempSpeedCoolDown = -1.0f;
        TempSpeedCoef = 1f;
        oldAngleRoatate = 90f;

        int adsCounter = PlayerPrefs.GetInt("Data_AdsShowCount");
        // Ads are skipped while Data_NoAds holds that value. The counter defaults to 0, so an ad
        // is shown on every third death and the key is then cleared.
        if(PlayerPrefs.GetInt("Data_NoAds") != 315)
        {
            if(adsCounter >= 2)
            {
                PlayerPrefs.DeleteKey("Data_AdsShowCount");
                AdsManager.Instance.ShowInterstitial(); 
            }
            else
            {
                PlayerPrefs.SetInt("Data_AdsShowCount", PlayerPrefs.GetInt("Data_AdsShowCount") + 1);
            }
        }
    }

    void eatFood(GameObject gObject)
    {
        if(GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME){return;}

        if (gObject.tag == "FoodMonster")
        {
            // Random.Range with ints excludes the maximum, so the health gained here is 15 to 34.
            gObject.SetActive(false);
            GameLogic.LinkOnObj.setPlayerHealth(pHealth + Random.Range(15,35));
            GameLogic.LinkOnObj.addPlayerExp(All_Variables.varAddExpForMonster, GameLogic.typeofReceivedExp.food);
        }
        else
        {
            // Ordinary food goes to spawnEat instead of being deactivated.
            GameLogic.LinkOnObj.spawnEat(gObject);
            GameLogic.LinkOnObj.setPlayerHealth(pHealth + All_Variables.varAddHealthForEat);
            GameLogic.LinkOnObj.addPlayerExp(All_Variables.varAddExpForEat, GameLogic.typeofReceivedExp.food);
        }
        SoundManager.LinkOnObj.playEatSound();
    }

    public void useTempSpeed()
    {
        // A boost is refused only while the cooldown is positive, so 0 or -1 both allow it.
        if(TempSpeedCoolDown > 0.0f){return;}

        TempSpeedTimer = All_Variables.temporalSpeedTime;
        TempSpeedCoolDown = All_Variables.temporalSpeedCoolDown;
        TempSpeedCoef = 1.5f;

        GameLogic.LinkOnObj.InterfController.btnTempSpeed.interactable = false;
        objTmpSpeedAvailable.fillAmount = 0f;
    }

    public void AddMoney(int money)
    {
        // Money is credited through the experience path, tagged as a purchase.
        GameLogic.LinkOnObj.addPlayerExp(money, GameLogic.typeofReceivedExp.purchase);
    }
}
