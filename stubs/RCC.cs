// Stand-in for the car physics package's car controller and customization helper: the car only
// holds its cambers and suspension distances, which the helper writes.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float frontCamber;
	public float rearCamber;
	public float frontSuspensionDistance;
	public float rearSuspensionDistance;
}

public static class RCC_Customization
{
	public static void SetFrontCambers(RCC_CarControllerV3 car, float camberAngle) => car.frontCamber = camberAngle;
	public static void SetRearCambers(RCC_CarControllerV3 car, float camberAngle) => car.rearCamber = camberAngle;
	public static void SetFrontSuspensionsDistances(RCC_CarControllerV3 car, float distance) => car.frontSuspensionDistance = distance;
	public static void SetRearSuspensionsDistances(RCC_CarControllerV3 car, float distance) => car.rearSuspensionDistance = distance;
}
