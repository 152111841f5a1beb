/*
 * Work item record: its own Id, the TaskId it belongs to, a description, and Started and Finished
 * dates.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server
{
    public sealed class DtoWorkItem
    {
        public RaldalorInt Id;
        public RaldalorInt TaskId;
        public RaldalorString Description;        
        public RaldalorDate Started;
        public RaldalorDate Finished;
    }
}
