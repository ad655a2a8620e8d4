namespace DALDELIO.Win32.Shell {
/// <summary><p>
/// Win32 shell library 
/// </p></summary>
/// <remarks><p>
/// This lightweight library assists the programmer in performing shell and
/// file operations that would normally need to be implemented via plot-intensive API
/// methods. This library merely wraps up most of that behavior in a few easy method calls.
/// </p></remarks>
class NamespaceDoc {}

}
