/// <summary>
/// The follow camera's shots: the open door, loading the client, then following the target.
/// </summary>
public enum CameraModes {
	OpenDoor,
	LoadPatient,
	Normal
}
