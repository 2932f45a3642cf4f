// Stand-in for the Behave runtime's BehaveResult: what a behaviour tree or one of its actions reports after a tick.
public enum BehaveResult
{
    Running,
    Success,
    Failure
}
