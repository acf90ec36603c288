/*
 * Operation is one timed act inside a Training, with a name, a TimeSpan and an EActType, and
 * GetOperationByExam returns these through Training.Acts.
 */
using System;
using SymeTix.Common.Enums;

namespace SymeTix.DataAccessCore.Models.Training
{
    public class Operation
    {
        public int Id { get; set; }

        public Training Training { get; set; }

        public string Name { get; set; }

        public TimeSpan Time { get; set; }

        public EActType Type { get; set; }
    }
}
