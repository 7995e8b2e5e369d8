/*
 * Holds one saved universe's metadata and its bodies as a raw JSON string, built either fresh from
 * a player-typed name or from a loaded JSONObject. ToJSON writes back every field the JSON
 * constructor reads, so a model can make a round trip through the two. Screenshot is the
 * exception, since neither of them reads or writes it.
 */
using System;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse
{
    public class GameModel
    {
        public string FileName;
        public string Name;
        public float Age;
        public long CreatedAt;
        public Vector3 CameraPosition;
        public Vector3 CameraFocusPosition;
        public Texture2D Screenshot;
        public string BodiesJSONString;
        public int TotalCollisions;
        public int LifeInstances;
        public int ExtinctionEvents;

        public GameModel(string name)
        {
            // Trimming happens before the file name is made, so Name and FileName come from the
            // same string; a null name throws here.
            name = name.Trim();
            Name = name;
            FileName = Bootstrap.GetInstance().IO.CreateFileName(name);
            Age = 0;
            // Stored as local-time ticks; SavedGameView turns them back into a DateTime for
            // display.
            CreatedAt = DateTime.Now.Ticks;
            TotalCollisions = 0;
            LifeInstances = 0;
            ExtinctionEvents = 0;
        }

        public GameModel(JSONObject obj)
        {
            obj.GetField(ref FileName, "FileName");
            obj.GetField(ref Name, "Name");
            obj.GetField(ref Age, "Age");
            obj.GetField(ref CreatedAt, "CreatedAt");
            obj.GetField(ref TotalCollisions, "TotalCollisions");
            obj.GetField(ref LifeInstances, "LifeInstances");
            obj.GetField(ref ExtinctionEvents, "ExtinctionEvents");
            CameraPosition = obj.GetField("CameraPosition").JSONToVector3();
            CameraFocusPosition = obj.GetField("CameraFocusPosition").JSONToVector3();
            // Bodies is kept as its JSON text rather than parsed; a save with no "Bodies" field
            // leaves it null.
            if (obj.GetField("Bodies") == null)
            {
                BodiesJSONString = null;
            }
            else
            {
                BodiesJSONString = obj.GetField("Bodies").ToString();
            }
        }

        public JSONObject ToJSON()
        {
            JSONObject obj = new JSONObject();
            obj.AddField("FileName", FileName);
            obj.AddField("Name", Name);
            obj.AddField("Age", Age);
            obj.AddField("TotalCollisions", TotalCollisions);
            obj.AddField("LifeInstances", LifeInstances);
            obj.AddField("ExtinctionEvents", ExtinctionEvents);
            obj.AddField("CreatedAt", CreatedAt);
            obj.AddField("CameraPosition", CameraPosition.ToJSON());
            obj.AddField("CameraFocusPosition", CameraFocusPosition.ToJSON());
            // Bodies is parsed back from the stored text so that it nests as JSON instead of as a
            // quoted string.
            obj.AddField("Bodies", new JSONObject(BodiesJSONString, -2, false, false));
            return obj;
        }

        public static bool IsValid(JSONObject obj)
        {
            return true;
        }
    }
}
