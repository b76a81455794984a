using UnityEngine;

namespace Vuforia
{
/// <summary>
/// The CloudRecoBehaviour public API provides access to cloud recognition functionality.
///
/// This class contains the fields that can be set inside the Unity inspector.
/// It inherits from the CloudRecoAbstractBehaviour, which contains the
/// actual implementation.
/// </summary>
public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{
}
}
