/*
 * Plain public fields for one split-road record; it has no methods.
 */
namespace RaceGame
{
    public class SplitRoadConfig
    {
        public int id;
        public string name;
        public string model_path;
        public string anim_path;
        public string collider_path;
        public int road_type;
    }
}
