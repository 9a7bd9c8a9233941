/*
 * Lights a room for a set time when interacted with, then holds a cooldown before it can be lit
 * again. interact raises the trigger and records the GameObject's name; Update then advances a
 * timer and, on the first lit frame, spawns an overlay prefab chosen from Resources by that name
 * and placed at a matching "TypeN" sibling. When the timer reaches lightDuration the overlay is
 * destroyed and the cooldown counts down; when it ends an off sound plays and every flag and timer
 * is reset so a new cycle can start. Durations left at zero take RoomLightManager's values, and
 * Glow/Unglow toggle a separate highlight on the sprite material.
 */
using UnityEngine;

public class RoomLight : MonoBehaviour
{
    private SpriteRenderer sRenderer;

    /// <summary>
    /// Seconds the light stays on; exactly zero means take the manager's value in Start.
    /// </summary>
    public float lightDuration;
    /// <summary>
    /// Seconds of cooldown after the light goes out; exactly zero means take the manager's value in
    /// Start.
    /// </summary>
    public float coolDownDuration; 

    /// <summary>
    /// Seconds lit so far in the current cycle; the lit phase lasts while this is below
    /// lightDuration.
    /// </summary>
    private float timer; 
    /// <summary>
    /// Counts down from coolDownDuration during the cooldown phase and is refilled when the cycle
    /// resets.
    /// </summary>
    private float coolDownTimer;

    /// <summary>
    /// True from interact until the cooldown ends; while false Update does nothing and both timers
    /// keep their values.
    /// </summary>
    private bool triggerOn;

    /// <summary>
    /// Overlay spawned for the current cycle, destroyed once the lit phase is over.
    /// </summary>
    private GameObject objToInstantiate;
    /// <summary>
    /// Limits spawning to one overlay per cycle; it is only set when a case matches, so an
    /// unmatched name re-runs the switch each lit frame and spawns nothing.
    /// </summary>
    private bool objectInstantiated;

    /// <summary>
    /// Chooses the overlay prefab; the "NIL" value set in Start matches no case, so a light started
    /// by SetTriggerOn alone runs its timers without an overlay.
    /// </summary>
    private string visualizerName;

    private void Awake()
    {
        // Cached here so Glow and Unglow can reach the material without looking it up each time.
        sRenderer = GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Relies on RoomLightManager.instance being assigned in its Awake, which Unity runs before
        // this Start for objects loaded with the scene.
        if (lightDuration == 0)
        {
            lightDuration = RoomLightManager.instance.lightDuration;
        }
        if (coolDownDuration == 0)
        {
            coolDownDuration = RoomLightManager.instance.coolDownDuration;
        }

        visualizerName = "NIL";
        timer = 0;
        triggerOn = false;
        objectInstantiated = false;

        // Starting full makes the first cooldown last the whole coolDownDuration, the same as
        // later ones after the reset.
        coolDownTimer = coolDownDuration;
    }

    /// <summary>
    /// Starts a cycle and plays the on sound; calling again while lit does not reset timer, so it
    /// does not lengthen the light.
    /// </summary>
    public void interact()
    {
        SetTriggerOn(true);
        AudioManager.Instance.PlaySFX("lightswitch_on");
        visualizerName = gameObject.name;
    }
    /// <summary>
    /// Only flips the flag: visualizerName is untouched, and setting false mid-cycle freezes both
    /// timers and leaves any overlay in place until the flag is raised again.
    /// </summary>
    public void SetTriggerOn(bool on)
    {
        triggerOn = on;
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerOn == true)
        {
            // Lit phase; for example with lightDuration 3 at 60 frames per second this branch runs
            // for about 180 frames before the cooldown begins.
            if (timer < lightDuration)
            {
                timer += Time.deltaTime;

                if (objectInstantiated == false)
                {
                    // Each name "LevelN_RoomTypeM" loads Prefabs/RoomLight/LevelN/LevelN_RoomTypeM
                    // and places it at the parent's child "TypeM"; names not listed spawn nothing.
                    switch(visualizerName)
                    {
                        //Level 1
                        case "Level1_RoomType1":
                            // Instantiate is given no parent, so the new object is a root and
                            // setting its localPosition on the next line places it at the child's
                            // world position.
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            // If the parent has no "Type1" child, or it lacks a RectTransform,
                            // this line throws before objectInstantiated is set, so the spawn is
                            // tried again next frame.
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType6":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType6"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type6").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType7":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType7"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type7").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level1_RoomType8":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType8"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type8").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;

                        //Level 3
                        case "Level3_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType6":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType6"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type6").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType7":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType7"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type7").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;

                        //Level 4
                        case "Level4_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            // Unlike the other cases, Level4 types 3 and 4 read a plain Transform,
                            // so those "Type3"/"Type4" children need no RectTransform.
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type3").GetComponent<Transform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type4").GetComponent<Transform>().position;
                            objectInstantiated = true;
                            break;

                        //Level 5
                        case "Level5_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = this.gameObject.transform.parent.Find("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                    }
                }
            }
            else
            {
                // Runs on every cooldown frame; the first frame removes the overlay, and a light
                // that spawned none has nothing to remove.
                Destroy(objToInstantiate);

                // Cooldown phase: timer stays at or above lightDuration, so every frame lands here
                // until the reset.
                coolDownTimer -= Time.deltaTime;

                // Example: coolDownDuration 2 gives the off sound about two seconds after the
                // overlay is removed.
                if(coolDownTimer <= 0)
                {
                    Vector3 soundPos = transform.position;
                    // The sound source keeps this object's x and y but uses a fixed z.
                    soundPos.z = -9.647237f;
                    AudioManager.Instance.PlaySFX3D("lightswitch_off", soundPos, 0, 50);
                    // Zeroing timer and refilling coolDownTimer returns the light to the same
                    // state Start left it in, ready for the next interact.
                    timer = 0;
                    coolDownTimer = coolDownDuration;
                    triggerOn = false;
                    objectInstantiated = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the shader's glow flag on and sets an opaque glow color; Renderer.material gives this
    /// renderer its own material instance, so other sprites sharing the material are unaffected.
    /// </summary>
    public void Glow()
    {
        sRenderer.material.SetFloat("_IsGlowable", 1f);
        Color glowColor = new Color(1.0f, 0.94117f, 0.0f, 1.0f);
        sRenderer.material.SetColor("_GlowColor", glowColor);
    }

    /// <summary>
    /// Turns the glow flag off and sets a fully transparent glow color so no tint remains.
    /// </summary>
    public void Unglow()
    {
        sRenderer.material.SetFloat("_IsGlowable", 0f);
        Color glowColor = new Color(0.0f, 1f, 0f, 0.0f);
        sRenderer.material.SetColor("_GlowColor", glowColor);
    }

}
