/*
 * Lets other objects or UI events show, hide, toggle or destroy this GameObject.
 */
using H.Games.DropDunk.Code.Extensions;
using H.Games.DropDunk.Code.Gameplay;
using UnityEngine;
using UnityEngine.Serialization;

public class ObjectController : MonoBehaviour
{
    public void Hide()
    {
        gameObject.Deactivate();
    }

    public void Show()
    {
        gameObject.Activate();
    }

    public void SwitchVisibility()
    {
        gameObject.ChangeActive(!gameObject.activeSelf);
    }

    public void Destroy()
    {
        // Resolves to UnityEngine.Object.Destroy, because this parameterless method cannot accept
        // the argument.
        Destroy(gameObject);
    }
}
