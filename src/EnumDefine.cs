/*
 * Declares game state values and two parameterless callback delegate types.
 */
using UnityEngine;

public enum GameState
{
    Runing,
    Pause,
    Win,
    Fail,
    Teach
}

//新UI框架
public delegate void FinishedEvent();
public  delegate void    OnCloseWindowDelegete();
