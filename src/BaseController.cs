using UnityEngine;

/// <summary>
/// Base of the scene controllers.
/// </summary>
public class BaseController : MonoBehaviour
{
    protected virtual void Start()
    {
    }
}
