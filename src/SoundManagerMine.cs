/*
 * Scene singleton holding one AudioSource per gameplay sound, with one method that plays each;
 * Instance points to whichever copy woke last.
 */
using UnityEngine;

public class SoundManagerMine : MonoBehaviour
{
    public static SoundManagerMine Instance;

    //music SFX
    public AudioSource meleeSwing;
    public AudioSource healthPickUp;
    public AudioSource manaPickUp;
    public AudioSource damage;
    public AudioSource die;
    public AudioSource jump;

    private void Awake()
    {
        Instance = this;
    }

    public void MeleeSwingPlay()
    {
        // The swing sound starts 0.2 seconds after the call, while the other sounds start
        // immediately.
        meleeSwing.PlayDelayed(0.2f);
    }

    public void HealthPickUpPlay()
    {
        healthPickUp.Play();
    }

    public void ManaPickUpPlay()
    {
        manaPickUp.Play();
    }

    public void DamagePlay()
    {
        damage.Play();
    }

    public void DiePlay()
    {
        die.Play();
    }

    public void JumpPlay()
    {
        jump.Play();
    }
}
