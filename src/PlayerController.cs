/*
 * Moves the player and applies timed power-up effects. Arrow keys move the transform directly at
 * walkSpeedPC. The touch buttons call MoveRight/MoveLeft/StopRight/StopLeft, which set flags and a
 * direction that Update turns into Rigidbody velocity at walkSpeed while the screen is touched.
 * PowerUp receives a power-up name and starts a matching effect, most as coroutines that undo
 * themselves after 10 seconds. Hit points live in PlayerPrefs under "hp". The floor's friction is
 * shared through floorMaterial, and the floor is told to reapply it with
 * SendMessage("refreshMaterial").
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float walkSpeed;
    public float walkSpeedPC;
    public Transform groundCheckPoint;
    public LayerMask whatIsGround;

    Vector3 move;

    public PhysicsMaterial2D floorMaterial;
    public GameObject floor;
    public GameObject sky;
    public GameObject umbrella;

    private Rigidbody2D rb;
    private float horizontalInput;
    private bool isMovingRight;
    private bool isMovingLeft;
    private bool iAmInTheGround;
    int curHp;
    private Animator animator;
    //variable para sprite color
    private Color currentColor;
    private SpriteRenderer iceColor;

    private bool isUpBlocksActive;
    private bool isDownBlocksActive;

    AudioSource aSrc;
    public AudioClip powerUp;
    public AudioClip umbrellaDestroy;
    public AudioClip iceSound;

    bool noPowers;

    // Use this for initialization
    void Start()
    {
        isMovingRight = false;
        isMovingLeft = false;
        isUpBlocksActive = false;
        isDownBlocksActive = false;
        // hp is read again every frame in Update, so Life works with the value stored most
        // recently by any code.
        curHp = PlayerPrefs.GetInt("hp");
        //color del sprite
        iceColor = GetComponentInParent<SpriteRenderer>();
        aSrc = GetComponent<AudioSource>();
        //color actual
        currentColor = iceColor.color;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        // Only a starting value; the touch buttons overwrite it with 1 or -1.
        horizontalInput = Input.GetAxis("Horizontal");

        noPowers = true;
    }

    // Update is called once per frame
    void Update()
    {

        //look for mobile platform or PC
        // Cleared every frame; a held arrow key or touch button sets it again below.
        animator.SetBool("moving", false);
        if (Input.GetKey(KeyCode.LeftArrow)) 
        {
            transform.position += Vector3.left * walkSpeedPC * Time.deltaTime;
            animator.SetBool("moving", true);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += Vector3.right * walkSpeedPC * Time.deltaTime;
            animator.SetBool("moving", true);
        }

        curHp = PlayerPrefs.GetInt("hp");

        //Movimiento terminal
        if (Input.touchCount > 0 ) //Si se toca la pantalla
        {
            // Velocity uses the direction from the most recent Move call. The Stop methods clear
            // only their own flag, so while either flag is still set the last direction keeps
            // being applied. With no touch, this block leaves the velocity unchanged.
            if (isMovingRight || isMovingLeft)
            {
                rb.velocity = new Vector2(horizontalInput * walkSpeed, rb.velocity.y);
                animator.SetBool("moving", true);
            }
            else 
            {
                animator.SetBool("moving", false);
            }


        }


        //check if the player is in the floor
        if (Physics2D.OverlapCircle(groundCheckPoint.position, 0.02f, whatIsGround))
        {
            // A 0.02-radius circle at groundCheckPoint is tested against whatIsGround; Fat reads
            // the result when its timer ends.
            iAmInTheGround = true;
        }
        else
        {
            iAmInTheGround = false;
        }

    }

    //movimiento mobile
    public void MoveRight()
    {
        horizontalInput = 1;
        isMovingRight = true;
        Debug.Log("Movimiento");
    }

    public void StopRight()
    {
        isMovingRight = false;
        Debug.Log("Parado");
    }

    public void StopLeft()
    {
        isMovingLeft = false;
        Debug.Log("Parado");
    }

    public void MoveLeft()
    {
        horizontalInput = -1;
        isMovingLeft = true;
        Debug.Log("Movimiento");
    }

    
    /// <summary>
    /// Sets noPowers, plays the pickup sound and increments "totalpowerups" for any name, including
    /// "GodMode" and unknown names, which start no effect.
    /// </summary>
    public void PowerUp(string name)
    {
        noPowers = false;
        aSrc.clip = powerUp;
        aSrc.Play();
        PlayerPrefs.SetInt("totalpowerups", (PlayerPrefs.GetInt("totalpowerups") + 1));
        switch (name)
        {
            case "SpeedUp":
                StartCoroutine(speedUp());
                break;
            case "SpeedDown":
                StartCoroutine(speedDown());
                break;
            case "SpeedUpBlocks":
                StartCoroutine(SpeedUpBlocks());
                break;
            case "SpeedDownBlocks":
                StartCoroutine(SpeedDownBlocks());
                break;
            case "SizeUp":
                StartCoroutine(SizeUp());
                break;
            case "SizeDown":
                StartCoroutine(SizeDown());
                break;
            case "Ice":
                StartCoroutine(Ice());
                break;
            case "Fat":
                StartCoroutine(Fat());
                break;
            case "Umbrella":
               getUmbrella();
                break;
            case "Life":
                Life();
                break;
            case "GodMode":
                break;

            default:
                break;
        }
       
    }

    public void WithoutPowers()
    {
        if (noPowers)
        {
            // The key is "noPowers" followed by the level index, e.g. "noPowers3" for level 3. It
            // is written only if PowerUp has not run since Start.
            PlayerPrefs.SetInt("noPowers"+PlayerPrefs.GetInt("CurrentLevelIndex"), 1);
        }
    }

    IEnumerator speedUp()
    {
       // Example: 5 becomes 9 for 10 s, then 5 again. Overlapping pickups stack (+8 for two). Only
       // touch movement uses walkSpeed; arrow keys use walkSpeedPC.
       walkSpeed += 4;
       yield return new WaitForSeconds(10);
       walkSpeed -= 4;
    }

    IEnumerator speedDown()
    {
      walkSpeed -= 4;
      yield return new WaitForSeconds(10);
      walkSpeed += 4;
    }

    IEnumerator SpeedUpBlocks()
    {
        float time = .3f;
        // The same array is sent to sky's changeSeconds again after 10 s with element 0 flipped,
        // while element 1 stays 0.3.
        object[] values = new object[2]; 
        values[0] = 0;
        values[1] = time;
        
        // While the flag is set, another pickup ends this coroutine at once without sending
        // anything.
        if (!isUpBlocksActive)
        {
            sky.SendMessage("changeSeconds", values);
            isUpBlocksActive = true;
            yield return new WaitForSeconds(10);
            values[0] = 1;
            sky.SendMessage("changeSeconds", values);
            isUpBlocksActive = false;
        }
       
    }

    IEnumerator SpeedDownBlocks()
    {
        float time = .3f;
        object[] values = new object[2]; 
        values[0] = 1;
        values[1] = time;
        
        // This checks and sets the same isUpBlocksActive flag as SpeedUpBlocks, so while either
        // effect runs, a pickup of either kind does nothing.
        if (!isUpBlocksActive)
        {
            sky.SendMessage("changeSeconds", values);
            isUpBlocksActive = true;
            yield return new WaitForSeconds(10);
            values[0] = 0;
            sky.SendMessage("changeSeconds", values);
            isUpBlocksActive = false;
        }
    }

    IEnumerator SizeUp()
    {
        // Scale is set to absolute values, so when SizeUp and SizeDown overlap, the first one to
        // finish puts the scale back to 1.
        this.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        yield return new WaitForSeconds(10);
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
    IEnumerator SizeDown()
    {
        this.gameObject.transform.localScale = new Vector3(.5f, .5f, 1);
        yield return new WaitForSeconds(10);
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    IEnumerator Ice()
    {
        // currentColor was captured in Start, so the tint is undone to the original color after 10
        // s.
        iceColor.color = new Color32(104, 194, 255, 255);
        // Zero friction on the shared floor material; after 10 s it is set to 5, the same value
        // cleanTerrain uses.
        floorMaterial.friction = 0;
        floor.SendMessage("refreshMaterial");
        yield return new WaitForSeconds(10);
        iceColor.color = currentColor;
        floorMaterial.friction = 5;
        floor.SendMessage("refreshMaterial");
    }
    IEnumerator Fat()
    {
        // Rotation is frozen and reset again only if the player is on the ground when the 10 s
        // end.
        rb.freezeRotation = false;
        yield return new WaitForSeconds(10);
        if (iAmInTheGround)
        {
            rb.freezeRotation = true;
            transform.rotation = Quaternion.identity;
        }

    }

    public void Life()
    {
        // Caps hp at 3: 2 becomes 3, and 3 stays 3.
        if (curHp < 3)
        {
            PlayerPrefs.SetInt("hp", (curHp + 1));
        }

    }
    public void getUmbrella()
    {
        // The umbrella is spawned at the player's position and is not parented to the player.
        Instantiate(umbrella, gameObject.transform.position, Quaternion.identity); // El parámetro transform.rotation... Se pone si tienes que cambiar la rotación de lo que vayas a instanciar.
    
    }

    public void destroyUmbrellaSound()
    {
        // The single AudioSource is shared, so this replaces whatever clip it was playing, such as
        // the power-up sound.
        aSrc.clip = umbrellaDestroy;
        aSrc.Play();
    }

    public void cleanTerrain()
    {
        floorMaterial.friction = 5;
        floor.SendMessage("refreshMaterial");
    }






}
