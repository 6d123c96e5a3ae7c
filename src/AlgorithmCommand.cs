/// <summary>
/// Twelve named constants, numbered implicitly from MoveUp as 0 to Glitch as 11.
/// </summary>
public enum AlgorithmCommand
{
    MoveUp, 
    MoveDown,
    MoveLeft, 
    MoveRight, 
    Wait, 
    Cycle, 
    Dance, 
    Win, 
    Function,
    GC, 
    AIMove,
    Glitch
}
