public static class AlgorithmBlockVisualStates
{
    public const int Play = 0;
    public const int Used = 1;
}
