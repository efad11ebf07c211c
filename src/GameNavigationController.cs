using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stack of game states with MainMenu at the bottom; each state loads the level of its name.
/// </summary>
public class GameNavigationController : Singleton<GameNavigationController>
{
    public enum GameState
    {
        MainMenu,
        SpaTreatment
    }

    Stack<GameState> navigationStack = new Stack<GameState>(new[] { GameState.MainMenu });

    public void PushMenuToState(GameState state)
    {
        navigationStack.Push(state);
        Application.LoadLevel(state.ToString());
    }

    public void PopMenuToState(GameState state)
    {
        while (navigationStack.Count > 1 && navigationStack.Peek() != state)
        {
            navigationStack.Pop();
        }
        Application.LoadLevel(state.ToString());
    }

    public GameState NavigationStackPeek()
    {
        return navigationStack.Peek();
    }
}
