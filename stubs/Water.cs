// Stand-in for the water asset's components (DynamicWater, BuoyancyForce): plain, no water is simulated.
using UnityEngine;

public class DynamicWater : MonoBehaviour
{
}

public class BuoyancyForce : MonoBehaviour
{
}
