/*
 * Trigger checkpoint for the tutorial. When a living player enters, it records the player's speed
 * and becomes the last-active checkpoint, which is shared statically and cleared on each scene
 * load. After a reset, on the next frame, the last-active checkpoint moves the player back to its
 * position and restores that speed. A finisher checkpoint also marks the tutorial finished, kills
 * the player and plays the finish clip.
 */
using UnityEngine;
using ColorSwitcher = Assets.GalvaTix.scripts.ColorSwitcher;
using Resettable = Assets.GalvaTix.scripts.interfaces.Resettable;
using Resetter = Assets.GalvaTix.scripts.Resetter;
using Player = Assets.GalvaTix.scripts.Player;

[RequireComponent(typeof(BoxCollider2D))]
public class TutorialCheckpoint : MonoBehaviour, Resettable
{

    private static TutorialCheckpoint lastActive = null;
    
    private bool resetActive = false;

    public bool finisher;
    public TutorialGameOverScreen tutorialGameOverScreen;

    public AudioClip finishClip;

    Player p;
    float speed;

    void Start()
    {
        collider2D.isTrigger = true;
        Resetter.GetInstance().Register(this);
    }

    void OnLevelWasLoaded(int level)
    {
        lastActive = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if (tutorialGameOverScreen != null)
            {
                tutorialGameOverScreen.SetFinished();
            }
        }
        if (resetActive && lastActive == this)
        {
            p.transform.position = transform.position;
            p.CurrentSpeed = speed;
        }
        // The request is cleared every frame, so only the checkpoint that was last active when the
        // reset came acts on it.
        resetActive = false;
    }

    public void Reset()
    {
        resetActive = true;
    }
   
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Player>() != null)
        {
            p = col.GetComponent<Player>();
            if (p.IsDead)
            {
                return;
            }
            speed = p.CurrentSpeed;
            lastActive = this;
            if (finisher)
            {
                tutorialGameOverScreen.SetFinished();
                p.Kill();
                GetComponent<AudioSource>().PlayOneShot(finishClip);
            }
        }
    }
}
