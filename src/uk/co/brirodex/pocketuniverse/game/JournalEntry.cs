/*
 * Holds a snapshot of one body's journal data: name, type, mass, average temperature, collisions
 * and description. Sea and atmosphere levels stay at -1 unless a subclass sets them. When no
 * description is passed, the constructor builds one through DescriptionGenerator using the body's
 * seed, so Body must be non-null at construction.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalEntry
    {
        public SimpleBody Body;
        
        /// <summary>
        /// A value of -1 marks the level as absent, and JournalView.SetPropertyBars hides the bar
        /// for any negative value.
        /// </summary>
        public float SeaLevel = -1;
        public float AtmosphereLevel = -1;

        public string Name;
        public SimpleBody.BodyType Type;
        public SimpleBody.BodySubType SubType;

        public float Mass;
        public float AverageTemperature;
        public int Collisions;
        public string Description;

        public JournalEntry(
            SimpleBody body,
            string name,
            SimpleBody.BodyType type,
            SimpleBody.BodySubType subType,
            float mass,
            float averageTemperature,
            int collisions,
            string description = null)
        {
            Body = body;
            Name = name;
            Mass = mass;
            AverageTemperature = averageTemperature;
            Collisions = collisions;
            Type = type;
            SubType = subType;

            // The assignments above must come first, because GenerateDescription reads the fields
            // they set.
            if (description == null)
            {
                GenerateDescription();
            }
            else
            {
                this.Description = description;
            }
        }
        
        public void GenerateDescription()
        {
            DescriptionGenerator generator;
            
            // The body's PlanetLifeHandler is passed to the generator when one exists; otherwise
            // null is passed.
            if (Body.GetComponent<PlanetLifeHandler>() != null)
            {
                generator = new DescriptionGenerator(Body.Seed, AverageTemperature, Mass, Collisions, Name, Type, SubType, Body.CollisionCount, Body.GetComponent<PlanetLifeHandler>());
            }
            else
            {
                generator = new DescriptionGenerator(Body.Seed, AverageTemperature, Mass, Collisions, Name, Type, SubType, Body.CollisionCount, null);

            }

            // This tests the body's own SubType, not the entry's SubType field. For Special bodies
            // no text is generated, so Description keeps its current value, which is null when
            // this is called from the constructor.
            if (Body.SubType != SimpleBody.BodySubType.Special)
            {
                Description = generator.GenerateDescription();
            }
        }
    }
}
