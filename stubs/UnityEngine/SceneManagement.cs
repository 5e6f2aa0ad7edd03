// Stands in for UnityEngine.SceneManagement: two game files import it and use nothing from it (the game has its
// own SceneManager), so one type keeps the namespace.
namespace UnityEngine.SceneManagement
{
    public struct Scene { }
}
