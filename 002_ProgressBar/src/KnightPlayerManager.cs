/*
 * Drives the player character. Update re-aims the weapon at the Enemy image every 0.2 seconds and
 * fires when J is pressed. Movement is split in two: PlayerMove and PlayerMoveEnd set the shared
 * MovePostion and _move fields, and FixedUpdate applies them to the Rigidbody2D. CreateBullet
 * takes bullets from ObjectPool under the name "Bullet" and gives each one its id and speed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KnightPlayerManager : MonoBehaviour
{
    Rigidbody2D rigidbody2D;

    public Image PlayerIcon;
    public GameObject Weapon;
    public Image WeaponIcon;
    public GameObject Bullet;
    public Transform Postion;
    public Vector2 MovePostion;
    public float speed = 1;
    public float playerspeed = 0.7f;

    public int BulletId = 1;
    public Image Enemy;

    public bool _move = false;

    // Use this for initialization
    void Start()
    {
        rigidbody2D = this.gameObject.GetComponent<Rigidbody2D>();
      
    }
    /// <summary>
    /// Seconds since the last aim update; it is reset to 0 after each CheckEnemy, so aiming runs
    /// about five times a second instead of every frame.
    /// </summary>
    float checktime;

    // Update is called once per frame
    void Update()
    {
        checktime += Time.deltaTime;
        if (checktime > 0.2f)
        {
            CheckEnemy();
            checktime = 0;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            CreateBullet();
        }
    }
    public void CheckEnemy()
    {
        if (Enemy != null)
        {
            // Atan2 gives the direction angle in degrees, measured from +X. For example, an enemy
            // offset by (1,1) gives 45, and the weapon is turned that far about Z.
            Vector2 v2 = Enemy.transform.position - Weapon.transform.position;
            float angle = Mathf.Atan2(v2.y, v2.x) * Mathf.Rad2Deg;
            Weapon.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
       
    }

    public void CreateBullet()
    {
        if (Enemy == null)
        {
            return;
        }
        GameObject bullet = ObjectPool.GetInstance().GetObj("Bullet");
        // The bullet is parented to Postion first so that a zero local position puts it at that
        // spawn point. It is then moved under the knight manager with its world pose kept, so it
        // no longer follows the player.
        bullet.transform.SetParent(Postion.transform);
        bullet.transform.localPosition = Vector3.zero;

        Vector2 v2 = Enemy.transform.position - transform.position;
        // Subtracting 90 turns the bullet's local +Y axis toward the enemy; an enemy straight to
        // the right (0°) gives -90°. The aim here starts from this object, not from the weapon.
        float angle = Mathf.Atan2(v2.y, v2.x) * Mathf.Rad2Deg - 90;
        bullet.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        bullet.transform.SetParent(SanGuoManager.instance.knightManager.transform);

        BulletManager bullet1 = bullet.GetComponent<BulletManager>();
        bullet1.BulletId = this.BulletId;
        bullet1.BulletSpeed = 150;
    }

    public void ChangeWeapon()
    {

    }
    public void UseSkill()
    {

    }
    private void FixedUpdate()
    {
        if (_move)
        {
            // Example: MovePostion (0.7, 0), speed 1 and a 0.02 s fixed step move the body 0.014
            // units per physics step.
            rigidbody2D.MovePosition(rigidbody2D.position + MovePostion * speed * Time.fixedDeltaTime);
        }
    }
    public void PlayerMove(Vector3 postion)
    {
        // Only x and y of the input are used. With the joystick's unit vector, the step length
        // becomes playerspeed.
        MovePostion.x = postion.x * playerspeed;
        MovePostion.y = postion.y *playerspeed;
        _move = true;
    }
    public void PlayerMoveEnd()
    {
        _move = false;
        MovePostion = Vector2.zero;
    }

}
