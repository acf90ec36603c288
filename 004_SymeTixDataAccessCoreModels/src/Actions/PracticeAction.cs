/*
 * Bundles a named practice step with its action type and a time span; the constructor fills all
 * three, and the public setters allow later changes.
 */
using System;
using SymeTix.Common.Enums;

namespace SymeTix.DataAccessCore.Models.Actions
{
    public class PracticeAction
    {
        public string Name { get; set; }
        public EActionType Type { get; set; }
        public TimeSpan Time { get; set; }

        public PracticeAction(string name, EActionType type, TimeSpan time)
        {
            Name = name;
            Type = type;
            Time = time;
        }
    }
}
