/*
 * Static shortcuts that play or stop named sounds through the Velnotia.AudioManager singleton, so
 * any script can trigger audio without holding a reference. Each method passes a fixed key such as
 * "MenuMusic" or "theme" as it stands. Only the menu music checks whether it is already playing.
 * Every other play call starts its sound each time it is called.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
    public static void playMenuSound(){
        // The playing check keeps repeated calls, such as on each menu scene load, from restarting
        // the menu music.
        if (!Velnotia.AudioManager.GetInstance().isSoundPlaying("MenuMusic"))
        {
            Velnotia.AudioManager.GetInstance().playSoundByKey("MenuMusic");
        }
    }
    public static void stopMenuSound()
    {
        Velnotia.AudioManager.GetInstance().stopSoundByKey("MenuMusic");
    }
    public static void playBtnClick()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("BtnClick");
    }
    public static void playPopup()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("PopUp");
    }
    public static void playStartEngine()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("StartEngine");
    }
    public static void playBuySound()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("buy");
    }
    public static void playTheme()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("theme");
    }
    public static void stopTheme()
    {
        Velnotia.AudioManager.GetInstance().stopSoundByKey("theme");
    }
    public static void playSparks()
    {
        Velnotia.AudioManager.GetInstance().playSoundByKey("SparksDemo");
    }
    public static void stopSparks()
    {
        Velnotia.AudioManager.GetInstance().stopSoundByKey("SparksDemo");
    }
    
}
