/// <summary>
/// Two modes: a listener is required, or it is not.
/// </summary>
public enum MessengerMode
{
	DoNotRequireListener,
	RequireListener
}
