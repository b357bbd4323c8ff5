/*
 * Names a pin set with its category and an active flag.
 */
using System;

namespace Brivilor.Common.Models.Brivilor
{
	public class PinsSet
	{
        public Guid Id { get; set; }
        public String Name { get; set; }
        public String Category { get; set; }
        public Boolean IsActif { get; set; }
	}
}
