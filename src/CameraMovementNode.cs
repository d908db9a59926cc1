/*
 * Draws editor gizmos for a chain of camera nodes linked through m_nextNode: a cyan link with a
 * small direction sphere, plus a red sphere and forward line at each node. Selecting a node draws
 * its successors recursively; m_gizmosDrawn, cleared in OnDrawGizmos, stops a node drawing twice,
 * ending loops.
 */
using UnityEngine;

public class CameraMovementNode : MonoBehaviour {
	public float m_movementSpeed = 3.0f;
	public float m_turnSpeed = 5.0f;
	public float m_cameraTurnSpeed = 5.0f;
	public CameraMovementNode m_nextNode;
	bool m_gizmosDrawn = false;

	void Awake () {
	
	}

	void OnDrawGizmosSelected () 
	{
		bool drew = DrawGizmoArrows();
		if (drew && m_nextNode != null)
		{
			m_nextNode.OnDrawGizmosSelected();
		}
	}
	bool DrawGizmoArrows () 
	{
		bool drew = false;
		if (!m_gizmosDrawn)
		{
			Gizmos.color = Color.cyan;
			if (m_nextNode != null)
			{
				Gizmos.DrawLine(transform.position, m_nextNode.transform.position);
				Vector3 dirToNext = (m_nextNode.transform.position-transform.position);
				Gizmos.DrawWireSphere(m_nextNode.transform.position-dirToNext.normalized*0.3f, 0.1f);
			}
			drew = true;
			m_gizmosDrawn = true;

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(transform.position, 0.2f);
			Gizmos.DrawLine(transform.position, transform.position+transform.forward*2.0f);
		}
		return drew;
	}

	void OnDrawGizmos()
	{
		m_gizmosDrawn = false;
	}



}
