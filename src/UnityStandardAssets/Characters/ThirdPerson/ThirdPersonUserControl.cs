using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	[RequireComponent(typeof (ThirdPersonCharacter))]
	public class ThirdPersonUserControl : MonoBehaviour
	{
		/// <summary>
		/// Movement input set from outside this class and read each physics step: x moves along the
		/// camera's right, y along its flattened forward.
		/// </summary>
		public Vector2 inputHV;

		private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
		private Transform m_Cam;                  // A reference to the main camera in the scenes transform
		private Vector3 m_CamForward;             // The current forward direction of the camera
		private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
		private bool m_Jump;
        private Animator m_Animator;
        // Use this for initialization
        private void Start()
		{
			// get the transform of the main camera
			if (Camera.main != null)
			{
				m_Cam = Camera.main.transform;
			}
			else
			{
				Debug.LogWarning(
					"Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
				// we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
			}

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter> ();
            m_Animator = GetComponent<Animator>();
        }
		
		
		// Fixed update is called in sync with physics
		private void FixedUpdate()
		{
			// read inputs
			float h = inputHV.x;
			float v = inputHV.y;

			// calculate move direction to pass to character
			if (m_Cam != null)
			{
				// calculate camera relative direction to move:
				m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
				// Both axes are unit length and added without clamping, so for a camera with no
				// roll h = 1, v = 1 gives a move of length about 1.41.
				m_Move = v * m_CamForward + h * m_Cam.right;
			}
			else
			{
				// we use world-relative directions in the case of no main camera
				m_Move = v * Vector3.forward + h * Vector3.right;
			}

			// pass all parameters to the character control script
			m_Character.Move(m_Move, false, false);
            // The animator's Speed is this length: 0 with no input, 1 for one axis, about 1.41 on
            // a full diagonal.
            m_Animator.SetFloat("Speed", m_Move.magnitude);
		}
	}
}
