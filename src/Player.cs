/*
 * Drives the player each frame: the horizontal axis sets facing and movement, Space adds an upward
 * force, and the arrow keys start repeated shooting. Held arrows pick one of eight codes in
 * ShootDirection, StartInvoke schedules the matching LaunchProjectile method with InvokeRepeating,
 * and CancellShooting stops them all when the arrows are released or the direction changes. Facing
 * is kept in both the transform rotation and LookDirection, and the launch methods use both to
 * aim. Contact with Enemy-tagged objects lowers PlayerHp, which is sent to the HealthBar on the
 * Canvas every frame.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private Rigidbody2D rb;
    public float hInput ;
    public float MaxPlayerHp;
    public float PlayerHp;
    /// <summary>
    /// True while no arrow key is held; it lets the next arrow press choose a direction and start
    /// firing only once, until all arrows are released again.
    /// </summary>
    private bool once;
    public GameObject bullet;
    /// <summary>
    /// Direction code read by StartInvoke: 1 left, 2 right, 3 up, 4 down, 5 left-up, 6 left-down, 7
    /// right-up, 8 right-down; it starts at 0, which matches no case.
    /// </summary>
    private int ShootDirection;
    /// <summary>
    /// Set by StartInvoke and cleared by CancellShooting; the diagonal switch blocks in Update act
    /// only while it is true.
    /// </summary>
    private bool ShootInProgress;
    private float BulletReload = 0.35f;
    private int BulletSpeed = 30;
    private Animator animator;
    /// <summary>
    /// Lets facing change only on the first frame of horizontal input, or when the input turns
    /// against the facing. It is set back to true when the axis returns to exactly 0.
    /// </summary>
    private bool egyszer;
    /// <summary>
    /// 1 while facing right with rotation 0, and -1 while facing left with the 180 degree Y
    /// rotation.
    /// </summary>
    private int LookDirection;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>(); //Van a Unity forrása alapból amikre tudsz hivatkozni
        MaxPlayerHp = 20;
        PlayerHp = MaxPlayerHp;
        once = true;
        animator = GetComponent<Animator>();
        egyszer = true;
        LookDirection = 1;
    }
    // Update is called once per frame
    void Update()
    {
        // Looks up the Canvas by name every frame and hands it current and maximum health.
        GameObject.Find("Canvas").GetComponent<HealthBar>().SetHealth(PlayerHp, MaxPlayerHp);
        //Transform a GameObject alapszintű komponense, ami olyasmi, mintha a GameObjectnek a létezéshez szükséges magja. Ez az osztály felelős az object helyzetéért(pozíció), méretéért és forgatásáért(vector). A transform pedig egy 3D-s vektor, aminek a koordinátáit lehetséges beállítani.

        hInput=Input.GetAxis("Horizontal");
        animator.SetFloat("PlayerSpeed", Mathf.Abs(hInput));
        // Turns on the first frame of input, or when input opposes facing: facing right (1) with
        // hInput -0.4 gives a product of -0.4, below 0, so the player turns left.
        if (hInput != 0 && (egyszer == true || hInput * LookDirection < 0))
        {
            if (hInput < 0)
            {
                // Turning 180 degrees around Y mirrors the sprite and makes transform.right point
                // to world left.
                transform.rotation = Quaternion.Euler(0, 180, 0);
                LookDirection = -1;
            }
            else if (hInput > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                LookDirection = 1;
            }
            egyszer = false;
        }
        else if (hInput == 0)
        {
            egyszer = true;
        }
        // Translate moves in local space, so the absolute input always moves along transform.right
        // and the rotation decides the world direction; hInput -1 at 0.02 s per frame moves 0.2
        // units to the left while facing left.
        transform.Translate(new Vector3(Mathf.Abs(hInput)*Time.deltaTime*10f, 0, 0));
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The force is added only on the frame Space goes down.
            rb.AddForce(new Vector2(0, 500));
        }

        // Any held arrow keeps shooting going; with none held, the else branch cancels fire and
        // sets once back to true.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {

            // While firing left, pressing up or down turns the stream into a left diagonal; the
            // cancel comes before the restart so that only one repeating launcher runs.
            if (ShootDirection == 1 && ShootInProgress == true)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                        
                    ShootDirection = 5;
                    CancellShooting();
                    StartInvoke();
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                        
                    ShootDirection = 6;
                    CancellShooting();
                    StartInvoke();
                }

            }
            // The same switch for a rightward stream: up gives 7 and down gives 8; the up and down
            // streams below take the diagonal on the side pressed.
            if (ShootDirection == 2 && ShootInProgress == true)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                        
                    ShootDirection = 7;
                    CancellShooting();
                    StartInvoke();
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                        
                    ShootDirection = 8;
                    CancellShooting();
                    StartInvoke();
                }

            }
            if (ShootDirection == 3 && ShootInProgress == true)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                        
                    ShootDirection = 7;
                    CancellShooting();
                    StartInvoke();
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                        
                    ShootDirection = 5;
                    CancellShooting();
                    StartInvoke();
                }

            }
            if (ShootDirection == 4 && ShootInProgress == true)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                        
                    ShootDirection = 8;
                    CancellShooting();
                    StartInvoke();
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                        
                    ShootDirection = 6;
                    CancellShooting();
                    StartInvoke();
                }

            }

            // Runs only on the first frame with an arrow held after none were; on that frame
            // ShootInProgress is false, so the switch blocks above have done nothing.
            if (once)
            {

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    
                    ShootDirection = 1;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    
                    ShootDirection = 2;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    
                    ShootDirection = 3;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    
                    ShootDirection = 4;
                }
                // Diagonal checks run after the single ones so that they win when two arrows go
                // down on the same frame: Left and Up together set 1, then 3, then 5.
                if (Input.GetKeyDown(KeyCode.LeftArrow) && Input.GetKeyDown(KeyCode.UpArrow))
                {
                    
                    ShootDirection = 5;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow) && Input.GetKeyDown(KeyCode.DownArrow))
                {
                    
                    ShootDirection = 6;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow) && Input.GetKeyDown(KeyCode.UpArrow))
                {
                    
                    ShootDirection = 7;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow) && Input.GetKeyDown(KeyCode.DownArrow))
                {
                    
                    ShootDirection = 8;
                }
                StartInvoke();
                once = false;

            }
        }
        else
        {
            CancellShooting();
            once = true;
        }
    }


    /// <summary>
    /// Cancels all eight launch names, so callers need not know which one StartInvoke scheduled.
    /// </summary>
    void CancellShooting()
    {

        CancelInvoke("LaunchProjectileL");
        CancelInvoke("LaunchProjectileR");
        CancelInvoke("LaunchProjectileU");
        CancelInvoke("LaunchProjectileD");
        CancelInvoke("LaunchProjectileLU");
        CancelInvoke("LaunchProjectileLD");
        CancelInvoke("LaunchProjectileRU");
        CancelInvoke("LaunchProjectileRD");


        ShootInProgress = false;
    }
    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Enemy")

        {
            // Each new contact with an Enemy-tagged object costs 2 HP at once.
            PlayerHp = PlayerHp - 2.0f;
        }
    }

    void OnCollisionStay2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Enemy")

        {
            // Called on each physics step while the contact lasts; at 50 steps a second this takes
            // 5 HP a second.
            PlayerHp = PlayerHp - 0.1f;
        }
    }

    void StartInvoke()
    {
        // Set to true before the switch, even when ShootDirection matches no case.
        ShootInProgress = true;

        switch (ShootDirection)
        {
            case 1:
                // The first shot comes after 0.001 s, so almost at once, and then one every
                // BulletReload seconds.
                InvokeRepeating("LaunchProjectileL", 0.001f, BulletReload);

                break;
            case 2:
                InvokeRepeating("LaunchProjectileR", 0.001f, BulletReload);

                break;
            case 3:
                InvokeRepeating("LaunchProjectileU", 0.001f, BulletReload);

                break;
            case 4:
                InvokeRepeating("LaunchProjectileD", 0.001f, BulletReload);

                break;
            case 5:
                InvokeRepeating("LaunchProjectileLU", 0.001f, BulletReload);

                break;
            case 6:
                InvokeRepeating("LaunchProjectileLD", 0.001f, BulletReload);

                break;
            case 7:
                InvokeRepeating("LaunchProjectileRU", 0.001f, BulletReload);

                break;
            case 8:
                InvokeRepeating("LaunchProjectileRD", 0.001f, BulletReload);

                break;
        }
    }

    void LaunchProjectileL()
    {
        // Multiplying by LookDirection cancels the flip of transform.right, so L always fires to
        // world left: facing left, right is (-1,0,0), and -1 times -1 times that is still
        // (-1,0,0).
        GameObject bullets = Instantiate(bullet, transform.position + transform.right * -1 * LookDirection, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = transform.right* BulletSpeed * -1 * LookDirection;
    }
    void LaunchProjectileR()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.right * 1 * LookDirection, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = transform.right * BulletSpeed * 1 * LookDirection;
    }
    /// <summary>
    /// Up and down use transform.up, which the Y rotation does not change.
    /// </summary>
    void LaunchProjectileU()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.up *1 , transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = transform.up * BulletSpeed;
    }
    void LaunchProjectileD()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.up * -1, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = transform.up* BulletSpeed*-1;
    }
    void LaunchProjectileLU()
    {
        // The spawn point is one unit to world left and one up, by the same LookDirection
        // cancellation as in LaunchProjectileL.
        GameObject bullets = Instantiate(bullet, transform.position + transform.right * -1 * LookDirection + transform.up, transform.rotation);
        // Diagonal velocities are fixed world vectors that ignore facing: (1,-1) times 30 times -1
        // gives (-30,30), up and left, with a speed of about 42.4 against 30 for straight shots;
        // the other three diagonals work out to (-30,-30), (30,30) and (30,-30).
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(1,-1,0) *BulletSpeed*-1;
    }
    void LaunchProjectileLD()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.right * -1 * LookDirection + transform.up * -1, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(1, 1, 0) * BulletSpeed*-1;
    }
    void LaunchProjectileRU()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.up + transform.right * LookDirection, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(1, 1, 0) * BulletSpeed;
    }
    void LaunchProjectileRD()
    {
        GameObject bullets = Instantiate(bullet, transform.position + transform.up * -1 + transform.right * LookDirection, transform.rotation);
        bullets.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-1, 1, 0) * BulletSpeed*-1;
    }
}
