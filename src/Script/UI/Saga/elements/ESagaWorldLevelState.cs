/// <summary>
/// Idle values hold one state and TO values pass between two; ERROR is 0, the default of an unset
/// field.
/// </summary>
public enum ESagaWorldLevelState
{
	ERROR,
	CURRENT_STATE,
	locked_IDLE,
	locked_TO_current_goal_todo,
	current_goal_todo_IDLE,
	current_goal_todo_TO_current_goal_done,
	current_goal_done_IDLE,
	current_goal_todo_TO_completed_goal_todo,
	current_goal_done_TO_completed_goal_done,
	completed_goal_todo_IDLE,
	completed_goal_todo_TO_completed_goal_done,
	completed_goal_done_IDLE,
}
