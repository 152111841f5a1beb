/*
 * Abstract marker base; the protected constructor lets only subclasses create instances.
 */
namespace Soldetix.Raldalor.Data
{
    public abstract class ExecutionDirective
    {
        protected ExecutionDirective()
        {
        }
    }
}
