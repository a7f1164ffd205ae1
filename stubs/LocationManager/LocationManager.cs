// Stand-in for the LocationManager library: it keeps each location and its settings, readable by the
// host. Placing locations in a world belongs to the game and is not rebuilt.
using System.Collections.Generic;

namespace LocationManager
{
    public enum ShowIcon
    {
        Never
    }

    public enum Rotation
    {
        Random
    }

    public struct Range
    {
        public float min;
        public float max;

        public Range(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public class Location
    {
        public static readonly List<Location> registeredLocations = new List<Location>();

        public readonly string Name;
        public string MapIcon;
        public ShowIcon ShowMapIcon;
        public Heightmap.Biome Biome;
        public Heightmap.BiomeArea SpawnArea;
        public Rotation Rotation;
        public bool SnapToWater;
        public Range SpawnDistance;
        public Range SpawnAltitude;
        public float MinimumDistanceFromGroup;
        public int Count;
        public bool Unique;

        public Location(string assetBundleFileName, string prefabName)
        {
            Name = prefabName;
            registeredLocations.Add(this);
        }
    }
}
