/*
 * Runs the secondary-weapon button. Setup decides whether a press first aims, which highlights the
 * button and messages the player, or fires at once. Shot plays the reload and restores the colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimSecondaryWeaponButton : MonoBehaviour
{

    public bool aim;
    public Animator anim;
    public GameObject player;

    public Color pressedColor;
    public Image image;
    public Image icon;
    public GameObject ammoCount;


    public void Aim()
    {
        if (aim)
        {
            image.color = pressedColor;
            player.SendMessage("AimSecondaryWeapon", SendMessageOptions.DontRequireReceiver);
        }
        else
            player.SendMessage("ShotSec", Vector3.zero, SendMessageOptions.DontRequireReceiver);

    }

    public void Shot()
    {
        anim.SetTrigger("reload");
        image.color = Color.white;
    }

    public void Setup(bool aimToFire, float reloadTime, string weaponName)
    {
        aim = aimToFire;
        // The animator's speed is set to 1/reloadTime, so a 2-second reload gives speed 0.5.
        anim.speed = 1 / reloadTime;
        icon.sprite = Resources.Load<Sprite>(weaponName + "Icon");
    }

}
