/*
 * Describes a screen area: optional parent zone, location, share of space and tab mode. The
 * shorter constructors default to no parent, the Document location, a proportion of 1 and multiple
 * tabs.
 */
using System;

namespace Commons.FormManagement.Screen
{
    /**
     * Zone de travail principale.
     */
    public class Zone
    {
        public Zone ParentZone { get; private set; }
        public ZoneLocation Location { get; private set; }
        public float Proportions { get; private set; }
        public bool IsMultiTab { get; private set; }

        public Zone() : this(null, ZoneLocation.Document, 1f, true)
        {
        }

        public Zone(bool isMultiTab) : this(null, ZoneLocation.Document, 1f, isMultiTab)
        {
        }

        public Zone(ZoneLocation location) : this(null, location, 1f, true)
        {
        }

        public Zone(ZoneLocation location, bool isMultiTab) : this(null, location, 1f, isMultiTab)
        {
        }

        public Zone(Zone ParentZone, ZoneLocation location, float proportions) : this(ParentZone, location, proportions, true)
        {
        }

        public Zone(Zone parentZone, ZoneLocation location, float proportions, bool isMultiTab)
        {
            // The range 0 to 1 is inclusive: 0.3 and 1 are accepted, while 1.5 or -0.1 throw
            // ArgumentOutOfRangeException.
            if (proportions < 0f || proportions > 1f)
            {
                throw new ArgumentOutOfRangeException("proportions");
            }

            this.ParentZone = parentZone;
            this.Location = location;
            this.Proportions = proportions;
            this.IsMultiTab = isMultiTab;
        }
    }
}
