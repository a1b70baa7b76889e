// Stand-in for Unity's Standard Assets scripts that the game uses: not those scripts. The first-person
// input controller is only turned on and off here; the image effect base makes its material from its
// shader on first use.
using UnityEngine;

public class FPSInputController : MonoBehaviour { }

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material made;

    public Material material => made ?? (made = new Material(shader));
}
