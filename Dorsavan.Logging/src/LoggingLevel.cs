/*
 * Severity names that LoggingManager translates into NLog levels.
 */
namespace Dorsavan.Logging
{
    public enum LoggingLevel
    {
        None,
        Informational,
        Warning,
        Error,
        Debug,
        Diagnostic,
        Fatal
    }
}
