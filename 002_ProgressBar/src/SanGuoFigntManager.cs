/*
 * Plays one attack exchange as a frame-by-frame sprite animation and reports back through
 * finishdelege when it ends. UpdateFight resets state, picks the idle icons of attacker and
 * defender, and mirrors and places the figures for the attacking side. After 0.2 seconds OpenFight
 * shows the panel and steps ShowAttack every 0.2 seconds. When the attack frames run out, the
 * background and weapon slide over one second, and the end of the background slide starts
 * ShowDefend on the same beat. When the defend frames run out, the damage text appears on the
 * defender's side and Hide follows a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SanGuoFigntManager : MonoBehaviour
{



    public delegate void Finish();
    /// <summary>
    /// Called from Hide each time a fight finishes, just before the panel is deactivated.
    /// </summary>
    public Finish finishdelege;


    public Image FightBG;
    public Image PlayerAtk;
    public Image PlayerAtkWeapon;
    public Image PlayerDef;

    public Text LeftHp;
    public Text RightHp;

    /// <summary>
    /// Each pair holds the left-attack layout at index 0 and the mirrored Enemy layout at index 1.
    /// </summary>
    Vector3[] PlayerAtkPos = { new Vector3(-10, -24, 0), new Vector3(180, -24, 0) };
    Vector3[] PlayerDefPos = { new Vector3(176, -16, 0), new Vector3(-14, -16, 0) };
    Vector3[] PlayerWeaponPos = { new Vector3(33, 0, 0), new Vector3(133, 0, 0) };
    Vector3[] FightBGPos = { new Vector3(0, 0, 0), new Vector3(-640, 0, 0) };

    int attackindex = 1;
    int attackcount = 1;
    int defindex = 1;
    int defcount = 1;

    int playerid = 1;
    int defid = 1;

    public SanGuoStruct.PlayerType fighttype;

	void Start () {
	}

    public void UpdateFight(int atkid, int defid, SanGuoStruct.PlayerType type, int damage)
    {

        this.RightHp.gameObject.SetActive(false);
        this.LeftHp.gameObject.SetActive(false);
        this.PlayerAtkWeapon.gameObject.SetActive(false);

        var config = SanGuoManager.instance.gamedata.getprofession(atkid);
        this.fighttype= type;
        attackindex = config.idleicon;

        config = SanGuoManager.instance.gamedata.getprofession(defid);
        this.defindex = config.idleicon;

        attackcount = 1;
        defcount = 1;

        // Stopping any running defend loop and calling ShowDefend once puts up the defender's
        // first frame. defcount is reset again afterwards so that the later defend loop starts
        // from frame 1.
        CancelInvoke("ShowDefend");
        ShowDefend();
        defcount = 1;

        Debug.Log(attackindex+" "+defindex);
        PlayerAtkWeapon.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir["weapon_" + this.attackindex];

        // Player and Friend attack facing right and show damage on the right; Enemy flips the
        // attacker and weapon and shows damage on the left.
        if (fighttype == SanGuoStruct.PlayerType.Player||fighttype==SanGuoStruct.PlayerType.Friend)
        {
            this.RightHp.text = "-" + damage;

            this.PlayerAtk.transform.localScale = new Vector3(1, 1, 1);
            this.PlayerDef.transform.localScale = new Vector3(-1, 1, 1);
            this.PlayerAtkWeapon.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (fighttype == SanGuoStruct.PlayerType.Enemy)
        {
            this.LeftHp.text = "-" + damage;

            this.PlayerDef.transform.localScale = new Vector3(1, 1, 1);
            this.PlayerAtk.transform.localScale = new Vector3(-1, 1, 1);
            this.PlayerAtkWeapon.transform.localScale = new Vector3(-1, 1, 1);
        }

        this.PlayerAtk.transform.localPosition = this.PlayerAtkPos[this.fighttype == SanGuoStruct.PlayerType.Enemy ? 1 : 0];
        this.PlayerDef.transform.localPosition = this.PlayerDefPos[this.fighttype == SanGuoStruct.PlayerType.Enemy ? 1 : 0];
        this.PlayerAtkWeapon.transform.localPosition= this.PlayerWeaponPos[this.fighttype == SanGuoStruct.PlayerType.Enemy ? 1 : 0];
        this.FightBG.transform.localPosition = this.FightBGPos[this.fighttype == SanGuoStruct.PlayerType.Enemy ? 1 : 0];
        // Invoke, InvokeRepeating and CancelInvoke find methods by name string, so renaming
        // OpenFight, ShowAttack, ShowDefend or Hide breaks the sequence without a compile error.
        Invoke("OpenFight", 0.2f);
    }

    void OpenFight()
    {
        this.InvokeRepeating("ShowAttack", 0, 0.2f);
        this.Show();
    }

    void ShowAttack()
    {
       // Frames are looked up as attack_{icon}_{n}, with n counting from 1, and the first missing
       // name ends the animation: if frames 1 to 4 exist, the fifth tick stops it.
       var spritename= "attack_" + this.attackindex + "_" + this.attackcount + "";

       if(SanGuoManager.instance.gameresource.Idle.nameSpriteDir.ContainsKey(spritename)==false)
       {
           
           CancelInvoke("ShowAttack");
           // For Player or Friend the background slides from 0 to -640 and the weapon from 33 to
           // 168; for Enemy they go from -640 to 0 and from 133 to 0.
           Tween backtLeft = this.FightBG.GetComponent<RectTransform>().DOLocalMoveX(this.fighttype == SanGuoStruct.PlayerType.Enemy ? 0 : -640, 1);

           Tween backtRight = this.PlayerAtkWeapon.GetComponent<RectTransform>().DOLocalMoveX(this.fighttype == SanGuoStruct.PlayerType.Enemy ? 0 : 168, 1);
           this.PlayerAtkWeapon.gameObject.SetActive(true);

           backtLeft.SetEase(Ease.Unset);


           // The defend animation begins only once the background slide has finished.
           backtLeft.onComplete = () =>
           {
               this.InvokeRepeating("ShowDefend", 0, 0.2f);
               
           };
           backtRight.onComplete = () =>
           {
               this.PlayerAtkWeapon.gameObject.SetActive(false);
               
           };

           return;
       }

       this.PlayerAtk.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[spritename];
         
       attackcount++;
    }

    void ShowDefend()
    {
        var spritename = "def_" + this.defindex + "_" + this.defcount + "";

        if (SanGuoManager.instance.gameresource.Idle.nameSpriteDir.ContainsKey(spritename) == false)
        {
            // defcount goes back to 1 so that the next defend animation starts from its first
            // frame.
            this.defcount = 1;
            CancelInvoke("ShowDefend");

            spritename = "def_" + this.defindex + "_" + this.defcount + "";

            if (fighttype == SanGuoStruct.PlayerType.Enemy)
            {
                this.LeftHp.gameObject.SetActive(true);
            }
            else
            {
                this.RightHp.gameObject.SetActive(true);
            }

            // Hide fires finishdelege one second after the damage number appears.
            this.Invoke("Hide", 1);

            return;
        }

        this.PlayerDef.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[spritename];
        defcount++;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (finishdelege != null)
        {
            finishdelege();
        }
        this.gameObject.SetActive(false);
    }
}
