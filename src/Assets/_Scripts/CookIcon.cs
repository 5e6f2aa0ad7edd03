/*
 * Click handler that plays a button sound and loads the Cook scene.
 */
using UnityEngine;

public class CookIcon : MonoBehaviour
{
    public void EnterCookScene()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Cook);
    }
}
