/*
 * Entity for one stored date: its text, its day, month and year parts, a cardinal number,
 * timestamps and its linked NumberOfTimes rows.
 */
using System;
using System.Collections.Generic;

namespace Welveto.Models
{
    public class Dates
    {
        public int Id { get; set; }
        public string Date { get; set; }
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int CardinalNumber { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Child rows, each pointing back here through its DateId.
        /// </summary>
        public List<NumberOfTimes> NumberOfTimes { get; set; }
    }
}
