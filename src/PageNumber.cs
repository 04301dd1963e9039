/// <summary>
/// The game's pages. Each name is also its scene name and its sound-key prefix ("P001:001").
/// Home is page 0, which shows no ads and quits on the back key; None is no page.
/// </summary>
public enum PageNumber
{
	None = -1,
	Home = 0,
	Main,
	Choose,
	P001,
	P002,
	P003,
	P004,
	P005,
	P006,
	P007,
	P008,
	P009,
	P010,
	P011,
	P012,
	P014,
	P015,
	P016,
	P017,
	P018,
	P019,
	P020,
	P021,
	P022,
	P023,
}
