/// <summary>
/// The steps of a level's intro, in order: the client appears, the taxi drives to the client, the
/// client gets in, the door closes, then normal driving.
/// </summary>
public enum AnimState {
	start,
	moveToClient,
	loadClient,
	closeDoor,
	normal
}
