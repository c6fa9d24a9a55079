/*
 * Entity for a named count tied to one Dates row by DateId, holding the entered number, its own
 * cardinal number and timestamps.
 */
using System;

namespace Welveto.Models
{
    public class NumberOfTimes
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DateId { get; set; }
        public Dates Date { get; set; }
        public int InputNumber { get; set; }
        public int CardinalNumber { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
