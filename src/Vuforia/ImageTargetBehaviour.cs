using UnityEngine;

namespace Vuforia
{
/// <summary>
/// This is a MonoBehaviour that can be added to a GameObject for use as an
/// ImageTarget.
/// </summary>
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
}
