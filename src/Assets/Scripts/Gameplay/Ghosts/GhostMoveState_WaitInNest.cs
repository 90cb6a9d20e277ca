using UnityEngine;

//------------------------------------------------
// GhostMoveState_WaitInNest class: the ghost bobs up and down around its place in the nest until GhostsManager lets it out
public class GhostMoveState_WaitInNest : GhostMoveState
{
	// how far above and below its place the ghost goes
	private const float BOB_DISTANCE = 0.5f;

	public override bool StartState()
	{
		if (!base.StartState())
			return false;

		m_ghost.SetPosition(m_ghost.positionInNest);
		MoveTowards(m_ghost.GetWaitInNestStartDirection());

		return true;
	}

	public override void OnReachedTargetPoint()
	{
		base.OnReachedTargetPoint();

		m_ghost.SetPosition(m_ghost.targetPoint);
		MoveTowards(-1 * m_ghost.crtDirection);
	}

	private void MoveTowards(DirectionVector2 direction)
	{
		m_ghost.SetDirection(direction);
		m_ghost.SetTargetPoint(m_ghost.positionInNest + direction * BOB_DISTANCE);
	}
}
