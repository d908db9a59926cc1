/// <summary>
/// A single instance created on first request, holding one GameInputActionSet. The constructor is
/// private, so GetGameInput is the only way to get it, and every caller shares the same action set.
/// </summary>
public class GameInput
{
	private static GameInput s_gameInput;

	public GameInputActionSet m_actionSet;

	// --------------------------------------------------------------------------------------------------------
	private GameInput()
	{
		m_actionSet = new GameInputActionSet();
	}

	// --------------------------------------------------------------------------------------------------------
	public static GameInput GetGameInput()
	{
		if(s_gameInput == null)
		{
			s_gameInput = new GameInput();
		}

		return(s_gameInput);
	}
}
