/*
 * Button handler that plays the click sound and loads SceneManager's current scene as a Level
 * scene.
 */
using UnityEngine;

public class BackLevel : MonoBehaviour
{
    //返回关卡
    public void BackToLevelScene()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneManager.instance.nowScene, SceneType.Level);
    }

}
