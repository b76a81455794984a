/*
 * Member-less concrete subclass, so BackgroundPlaneAbstractBehaviour can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{

public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
{
}
}
