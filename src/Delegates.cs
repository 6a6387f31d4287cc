//
// Callback delegates
//

public delegate void Callback();

/// <summary>
/// Callback forms take zero to three arguments of any types and return nothing, so any void method
/// with a matching signature can be assigned.
/// </summary>
public delegate void Callback<T>(T arg1);

public delegate void Callback<T, U>(T arg1, U arg2);

public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

//
// Generic delegates
//
public delegate void OVRCallback();

/// <summary>
/// The OVRCallback forms have the same signatures as Callback.
/// </summary>
public delegate void OVRCallback<T>(T arg1);

public delegate void OVRCallback<T, U>(T arg1, U arg2);

public delegate void OVRCallback<T, U, V>(T arg1, U arg2, V arg3);

//
// CameraCallback
//
public delegate void CameraCallback();

//
// Delegate objects
//
public enum Corner{
	/// <summary>
	/// Values are set explicitly, so casting 0 to 3 to Corner gives these corners.
	/// </summary>
	TopLeft		= 0,
	TopRight	= 1,
	BottomLeft	= 2,
	BottomRight	= 3
}
