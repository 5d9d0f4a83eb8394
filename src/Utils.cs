using System;

/// <summary>
/// Unity stores enum fields by their integer value, so reordering members changes the meaning of
/// saved fields.
/// </summary>
[Serializable]
public enum TutorialState
{
    START,
    PUSH,
    ENEMY,
    INVERTED_ENEMY,
    DELIVER,
    END
};

public enum SpawnSides
{
    North,
    South,
    East,
    West
}

/// <summary>
/// Ordered clockwise from North in 45-degree steps.
/// </summary>
public enum CardinalPoints
{
    North,
    NorthEast,
    East,
    SouthEast,
    South,
    SouthWest,
    West,
    NorthWest
}

/// <summary>
/// Build indices of the screens that MySceneManager loads at the end of a level.
/// </summary>
public enum Scenes
{
    FailScreen = 5,
    VictoryScreen = 6
}
