// Stand-in for the standard assets' third-person character: no animator or physics, Move moves
// the transform by move * Time.deltaTime.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public void Move(Vector3 move, bool crouch, bool jump) => transform.position += move * Time.deltaTime;
	}
}
