/// <summary>
/// Program modes, in the order of Main._goMode.
/// </summary>
public enum EMode { MONITOR, GAME_PONG, GAME_FIGHTER, GAME_SHURIKEN, GAME_MAZE, GAME_PUMP, GAME_DRONE, SIMULATION_MAZE, SIMULATION_LINE, SIMULATION_CLIFF, CONTROL_INPUT, AR }

public enum EAxis { X, Y, Z }

public enum ECAMMODE { FIX, ZOOM, TRACE1, TRACE3 }

/// <summary>
/// What a grid cell holds; NONE first, so cells start empty.
/// </summary>
public enum EObject { NONE, CUBE, CYLINDER, CUBESLASH, BOARD, DRONE, BOWLINGPIN, BALL }

/// <summary>
/// Crossing kinds in the order EachLineStepCell.ChangeCross cycles them.
/// </summary>
public enum ECross { C4, C3L, C3B, C3R, C3F, C2L, C2R, C2BR, C2BL }

public enum ELineMove { FORWARD, LEFTTURN, RIGHTTURN }

public enum ECellState { STANDBY, WORKING, ERROR }

public enum ECompass { NORTH, EAST, SOUTH, WEST }

/// <summary>
/// Cliff tile moves in command-list order; STOP first, so tiles start stopped.
/// </summary>
public enum ECliffMotion { STOP, FORWARD, BACKWARD, BACKLEFT, BACKRIGHT, LEFTTURN, RIGHTTURN, RANDOMBACK }
