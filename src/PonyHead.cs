/*
 * Turns the pony head toward the mouse and runs its laser. Once lasers are enabled, holding shoot
 * opens the mouth sprite, sets the animator's lasering flag, starts screen shake and enables the
 * laser collider while charge drains. Release or an empty charge undoes all of these. Charge
 * refills while idle and is drawn as a bar that blinks when low. Without lasers, in game_PART5 the
 * button opens a portal instead.
 */
using UnityEngine;

public class PonyHead : MonoBehaviour
{
    private const float CHARGE_WARNING_THRESHOLD = 0.5f;
    private const float FLASH_INTERVAL = 0.15f;

    public bool lasersEnabled = false;

    public Transform chargeBar;

    public bool unlimitedLaser = false;

    private float flashTimer = 0f;
    private float chargeBarFullScale = 1.2f;
    /// <summary>
    /// Charge runs from 0 to 1. It drains at 0.25/s, so a full charge lasts 4 s, and refills at
    /// 0.75/s.
    /// </summary>
    private float chargeAmount = 1f;
    private float rechargeSpeed = 0.75f;
    private float chargeConsumeSpeed = 0.25f;
    private bool lasering;

    private Vector2 originalScale;

    public Sprite openSprite;
    private Sprite originalSprite;
    [HideInInspector]
    public Animator laserAnim;
    private BoxCollider2D laserCollider;
    private SpriteRenderer sR;

    public GameObject secondaryLaser;

    [SerializeField]
    private AnimatingEffectSprite laserStartSpriteAnim;

    [SerializeField]
    private bool doScreenShake = true;

    void Start()
    {
        originalScale = transform.localScale;
        sR = GetComponent<SpriteRenderer>();
        originalSprite = sR.sprite;

        // These child paths must exist under the head, because Update uses both results without
        // checking for null.
        laserAnim = transform.FindChild("PonyLaser/Anim").GetComponent<Animator>();
        laserCollider = transform.FindChild("PonyLaser/Anim/pony_laser").GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Resets the laser visuals to idle: it clears the animator flag, disables the collider,
    /// flattens pony_laser to zero height, hides the other children under Anim and ends screen
    /// shake. lasering, the sprite and the charge are left as they are.
    /// </summary>
    public void EndLaser()
    {
        if (laserAnim != null)
        {
            laserAnim.SetBool("lasering", false);
            laserCollider.enabled = false;
            laserAnim.transform.FindChild("pony_laser").localScale = new Vector2(2.25f, 0);
            for (int i = 0; i < laserAnim.transform.childCount; i++)
            {
                if (laserAnim.transform.GetChild(i) && laserAnim.transform.GetChild(i).gameObject && laserAnim.transform.GetChild(i).gameObject.name != "pony_laser")
                {
                    laserAnim.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (doScreenShake)
            {
                ScreenEffects.instance.EndScreenShake();
            }
        }
    }
    void Update()
    {
        if (PauseMenu.paused) return;

        Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (mouse.x < transform.position.x)
        {
            // A negative x scale mirrors the head when the cursor is to its left.
            transform.localScale = new Vector2(originalScale.x * -1, originalScale.y);
        }
        else
        {
            transform.localScale = originalScale;
        }

        float ponyAngle = CustomMath.WrapAngle((Mathf.Rad2Deg * CustomMath.GetAngleOnCircle(transform.position, mouse)) - 90);
        float ponyAngleMirrored = CustomMath.WrapAngle(ponyAngle + 90);
        // The -90 and +90 cancel out, leaving the cursor angle. Angles between 90 and 270 fall on
        // the mirrored side, so 180 is added: a mirrored angle of 180 becomes 360, and the flipped
        // head stays level instead of turning upside down.
        if (ponyAngleMirrored < 270 && ponyAngleMirrored > 90)
        {
            ponyAngleMirrored += 180;
        }

        Quaternion target = Quaternion.Euler(0, 0, ponyAngleMirrored);
        transform.rotation = target;

        // The progress flag can only switch lasers on; nothing here switches them off again.
        if (GameManager.progressFlags.ContainsKey("lasersEnabled"))
        {
            if (GameManager.progressFlags["lasersEnabled"])
            {
                lasersEnabled = true;
            }
        }

        if (lasersEnabled)
        {
            // Firing needs the closed sprite and a charge above 0.95. After the charge runs out,
            // the laser stays off for about 1.27 s of recharge, even if the button is held.
            if (InputManager.GetShootButton() && sR.sprite == originalSprite && chargeAmount > 0.95f)
            {
                if (laserStartSpriteAnim)
                {
                    laserStartSpriteAnim.StartFromBeginning();
                }

                lasering = true;
                sR.sprite = openSprite;

                RedBlueEffect rb = GetComponent<RedBlueEffect>();
                if (rb)
                {
                    rb.UpdateEffect();
                }

                laserAnim.SetBool("lasering", true);

                if (doScreenShake)
                {
                    ScreenEffects.instance.StartScreenShake();
                }

                laserCollider.enabled = true;
            }

            // The laser stops on release while the mouth is open, or when a running laser has used
            // up its charge.
            if ((!InputManager.GetShootButton() && sR.sprite == openSprite) || (lasering && chargeAmount <= 0f))
            {
                if (laserStartSpriteAnim)
                {
                    laserStartSpriteAnim.Clear();
                }

                lasering = false;
                sR.sprite = originalSprite;

                RedBlueEffect rb = GetComponent<RedBlueEffect>();
                if (rb)
                {
                    rb.UpdateEffect();
                }

                laserAnim.SetBool("lasering", false);

                if (doScreenShake)
                {
                    ScreenEffects.instance.EndScreenShake();
                }

                laserCollider.enabled = false;
            }

            // Handle charge bar
            if (!unlimitedLaser)
            {
                if (lasering)
                {
                    chargeAmount -= Time.deltaTime * chargeConsumeSpeed;
                }
                else if (chargeAmount < 1.0f)
                {
                    chargeAmount += Time.deltaTime * rechargeSpeed;
                }

                if (chargeBar != null)
                {
                    // Bar width is the charge times 1.2, so half a charge draws a width of 0.6.
                    chargeBar.transform.localScale = new Vector2(chargeAmount * chargeBarFullScale, chargeBar.transform.localScale.y);
                }

                if (chargeBar != null)
                {
                    SpriteRenderer sr = chargeBar.GetComponent<SpriteRenderer>();
                    // We show a warning when the charge bar is low
                    if (chargeAmount < CHARGE_WARNING_THRESHOLD)
                    {
                        // Below half charge, the renderer toggles each time more than 0.15 s has
                        // built up, which makes the bar blink.
                        flashTimer += Time.deltaTime;
                        if (flashTimer > FLASH_INTERVAL)
                        {
                            flashTimer = 0f;
                            // Flash the rendering of the charge bar
                            sr.enabled = !sr.enabled;
                        }
                    }
                    else
                    {
                        sr.enabled = true;
                    }
                }
            }
        }
        else if (Application.loadedLevelName == "game_PART5")
        {
            if (InputManager.GetShootButtonDown())
            {
                // This branch needs a RedBlueEffect on the head and an object named Portal with a
                // PuzzlePortal in the scene.
                sR.sprite = openSprite;
                GetComponent<RedBlueEffect>().UpdateEffect();
                ScreenEffects.instance.Glitch(0.1f, true);
                GameObject.Find("Portal").GetComponent<PuzzlePortal>().Open();
            }
            else if (InputManager.GetShootButtonUp())
            {
                sR.sprite = originalSprite;
                GetComponent<RedBlueEffect>().UpdateEffect();
            }
        }

        AudioSource sfx = GetComponent<AudioSource>();
        if (sfx != null)
        {
            sfx.enabled = lasering;
        }
    }
}
