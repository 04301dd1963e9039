/// <summary>
/// Where the Main scene stands with its guest. WaitGuest is the default, so entering Main fresh
/// starts a new guest.
/// </summary>
public enum GameState
{
	WaitGuest = 0,
	WaitChooseFood,
	WaitEatFood,
	WaitDrinkWater,
	GetDark,
}
