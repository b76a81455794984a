/*
 * Member-less concrete subclass, so CylinderTargetAbstractBehaviour can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{

public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
}
