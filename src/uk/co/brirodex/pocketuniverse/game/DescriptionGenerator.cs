/*
 * Builds a description of a body from its properties. The constructor stores the body's values in
 * public fields and seeds Unity's global random generator, and GenerateDescription then hands off
 * to a builder for the body's type. Each builder draws template sentences from the descriptor
 * tables. PickSentence keeps only the entries whose AppliesToInput accepts the current
 * temperature, type and subtype. CompleteSentence then replaces the angle-bracket tokens with the
 * name, a mass or temperature word, the collision count or the spaced subtype name. The planet
 * builder's Random.Range call reads the seeded global state, so draws made elsewhere between
 * construction and generation change its layout.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class DescriptionGenerator
    {
        /// <summary>
        /// Read only by the constructor's Random.InitState call, so changing it after construction
        /// has no effect on the output.
        /// </summary>
        public int Seed;
        /// <summary>
        /// Tested against the ranges of every section table, and also used to pick the word for the
        /// &lt;TEMP&gt; token.
        /// </summary>
        public float Temperature;
        /// <summary>
        /// Used only to pick the word for the &lt;MASS&gt; token, never to choose sentences.
        /// </summary>
        public float Mass;
        /// <summary>
        /// Reaches the text only through the &lt;COLLISIONS&gt; token.
        /// </summary>
        public int Collisions;
        /// <summary>
        /// Put in place of every &lt;NAME&gt; token, including those in sections that are appended
        /// before the final pass.
        /// </summary>
        public string Name;
        /// <summary>
        /// Chooses the builder in GenerateDescription and is handed, with SubType, to
        /// AppliesToInput for every table entry.
        /// </summary>
        public SimpleBody.BodyType Type;
        /// <summary>
        /// Also becomes readable text for &lt;SUBTYPE&gt; by splitting the enum name at its
        /// capitals.
        /// </summary>
        public SimpleBody.BodySubType SubType;
        public float SeaLevel;
        /// <summary>
        /// May be null. A planet then gets no life paragraph.
        /// </summary>
        public PlanetLifeHandler Life;

        /// <summary>
        /// Size words for &lt;MASS&gt;, each tagged with a body type and a pair of mass bounds. The
        /// bounds overlap: small and dwarf meteors both span 0.001 to 0.002. One mass can therefore
        /// match several words, and PickWord chooses among them. If no row fits, the word becomes
        /// "Unkown".
        /// </summary>
        public DescriptorFromTypeInteger[] MassDescriptors = new DescriptorFromTypeInteger[]
        {
            new DescriptorFromTypeInteger("tiny", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.001f, 0.0015f),
            new DescriptorFromTypeInteger("small", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.001f, 0.002f),
            new DescriptorFromTypeInteger("dwarf", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.001f, 0.002f),
            new DescriptorFromTypeInteger("large", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.004f, 0.0065f),
            new DescriptorFromTypeInteger("huge", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.005f, 0.01f),
            new DescriptorFromTypeInteger("gigantic", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, 0.005f, 1000f),

            new DescriptorFromTypeInteger("tiny", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.01f, 0.03f),
            new DescriptorFromTypeInteger("small", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.01f, 0.04f),
            new DescriptorFromTypeInteger("dwarf", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.01f, 0.04f),
            new DescriptorFromTypeInteger("average sized", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.04f, 0.06f),
            new DescriptorFromTypeInteger("mid sized", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 0.2f, 0.6f),
            new DescriptorFromTypeInteger("large", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.04f, 0.08f),
            new DescriptorFromTypeInteger("huge", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.05f, 0.1f),
            new DescriptorFromTypeInteger("gigantic", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 0.05f, 1000f),

            new DescriptorFromTypeInteger("tiny", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 0.1f, 1.0f),
            new DescriptorFromTypeInteger("small", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 0.1f, 2),
            new DescriptorFromTypeInteger("dwarf", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 0.01f, 1.0f),
            new DescriptorFromTypeInteger("average", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 2, 4),
            new DescriptorFromTypeInteger("mid sized", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 2, 6),
            new DescriptorFromTypeInteger("large", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 4, 8),
            new DescriptorFromTypeInteger("huge", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 5, 10),
            new DescriptorFromTypeInteger("gigantic", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 5, 100000),
        };

        /// <summary>
        /// Temperature words for &lt;TEMP&gt;, with no type tag. The ranges overlap: a temperature
        /// of 120 lies inside mild (-25 to 150), temperate (0 to 200) and warm (100 to 300), so any
        /// of the three may appear.
        /// </summary>
        public DescriptorFromInteger[] TempDescriptors = new DescriptorFromInteger[]
        {
            new DescriptorFromInteger("freezing", -500, -200),
            new DescriptorFromInteger("cold", -200, 0),
            new DescriptorFromInteger("mild", -25, 150),
            new DescriptorFromInteger("temperate", 0, 200),
            new DescriptorFromInteger("warm", 100, 300),
            new DescriptorFromInteger("hot", 300, 1000),
            new DescriptorFromInteger("scorching", 750, int.MaxValue),
        };


        /// <summary>
        /// Opening templates read by the planet, gas giant and star builders. Planets have three
        /// rows with the full int range, so one of these may be drawn. The Gas Giant row ends in an
        /// open clause that a GasGiantFacts fragment completes.
        /// </summary>
        public IDescriptor[] StartingSentence = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("<NAME> is a <SUBTYPE>.", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("<NAME> is a <MASS> moon created from many collisions. ", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("<NAME> is a <MASS> planet created from many collisions. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("<NAME> is a <MASS> <SUBTYPE> planet formed over time.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("This is the <MASS> <SUBTYPE> planet <NAME>.", SimpleBody.BodyType.Planet ,SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("Not much is known about the Gas Giant <NAME>. What is known is however is ", SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("This is the <SUBTYPE> <NAME>.", SimpleBody.BodyType.Star, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
        };


        /// <summary>
        /// The only table read by the meteor and moon builders. The meteor rows are split between
        /// the RockMeteor and IceMeteor subtypes.
        /// </summary>
        public IDescriptor[] Surface = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("The Meteor <NAME> consists mostly of rock and a few other minerals. This will decrease the sea level of planets it collides with.", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.RockMeteor, int.MinValue, int.MaxValue),

            new DescriptorFromTypeInteger("The Meteor <NAME> is made up of equal parts rock and ice which will increase the sea level of planets it collides with. ", SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.IceMeteor, int.MinValue, int.MaxValue),

            new DescriptorFromTypeInteger("The Moon <NAME> is made up of large amounts of space rock that collected over time. The impact craters from these meteors can be seen on the planets surface. ", SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
        };
            
        /// <summary>
        /// Landform sentences for planets, keyed by subtype and a temperature band. Rows tagged
        /// None cover the extremes: 700 and above for lava worlds, and -1000 to -201 for frozen
        /// ones.
        /// </summary>
        public IDescriptor[] Land = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("<NAME> is rocky, barren and devoid of any sign of life due to the lack of water and very hot climate. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Rocky, 400, 800),
           
            new DescriptorFromTypeInteger("Vast deserts the stretch over <NAME> with plains and dunes of sand covering the landscape. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Desert, 0, 600),

            new DescriptorFromTypeInteger("<NAME> has no continents, only tiny islands floating in a world of water. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean, -200, 500),

            new DescriptorFromTypeInteger("Large expanses of forest cover the continents of <NAME> with some open grassland in between. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, -200, 300),

            new DescriptorFromTypeInteger("Mountains cover most of the land with snowy peaks and grassy valleys strewn in between. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, -200, 300),

            new DescriptorFromTypeInteger("<NAME> is very flat with mostly grassland and plains with a few rolling hills scattered throughout. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, -200, 300),

            new DescriptorFromTypeInteger("The majority of <NAME> is made up of wetlands with dense forest creating a strange swampy terrain. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Swamp, 0, 400),

            new DescriptorFromTypeInteger("Large snowy continents are visible, separated by large oceans. Winter forests and plains cover the land. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Tundra, -200, 0),

            new DescriptorFromTypeInteger("<NAME> has the strangest land formations which appear to make no geographical sense whatsoever. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Alien, -200, 500),

            new DescriptorFromTypeInteger("The surface is so hot that there are oceans and rivers of lava all over the surface of <NAME>. Plumes of smoke rise from constant volcanic eruptions. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 700, 5000),

            new DescriptorFromTypeInteger("<NAME> is a scorching lava world with an array of valuable minerals under the surface. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 1500, 5000),

            new DescriptorFromTypeInteger("The close proximity of <NAME> to its star has turned the entire surface to molten lava with only a few islands of solid rock still visible from space. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 1500, 5000),

            new DescriptorFromTypeInteger("The vast oceans and rivers that once flowed on the surface of <NAME> have stilled and turned to ice due to the freezing temperatures. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),

            new DescriptorFromTypeInteger("From space, <NAME> looks like a pale blue orb due to its dense snow and ice coating. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),

            new DescriptorFromTypeInteger("From the low lying plains to the peaks of the largest mountains the entire surface is frozen and covered in layers of snow and ice. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),

            new DescriptorFromTypeInteger("Where thick forests or vast deserts once lay, all that can be seen now is snow and ice. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201)
        };

        /// <summary>
        /// Atmosphere sentences drawn for every planet layout. The first two rows hold
        /// &lt;TEMP&gt;, which is filled in only when GeneratePlanetDescription passes the whole
        /// text through CompleteSentence at the end.
        /// </summary>
        public IDescriptor[] Atmosphere = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("Due to the <TEMP> temperature the atmosphere is thick and cloudy. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Rocky, 400, 800),
            new DescriptorFromTypeInteger("Due to the <TEMP> temperature the atmosphere is cloudy and full or dust. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Desert, 300, 600),
            new DescriptorFromTypeInteger("The stable thin atmosphere is perfect for <NAME> to develop life and support it for a long time. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Ocean, 0, 250),
            new DescriptorFromTypeInteger("The stable thin atmosphere is perfect for <NAME> to develop life and support it for a long time. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Terra, 0, 250),
            new DescriptorFromTypeInteger("The stable thin atmosphere is perfect for <NAME> to develop life and support it for a long time. ", SimpleBody.BodyType.Planet , SimpleBody.BodySubType.Swamp, 0, 250),
            new DescriptorFromTypeInteger("The thin atmosphere on <NAME> is due to the frigid temperatures and frozen oceans. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, -250, 0),
            new DescriptorFromTypeInteger("There is a thick foggy atmosphere surrounding <NAME>. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Tundra, 0, 1000),
            new DescriptorFromTypeInteger("Due to the plumes of smoke generated by volcanic eruptions, the atmosphere is thick and blocks most light to the surface. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 700, 1500),
            new DescriptorFromTypeInteger("Due to the plumes of smoke generated by volcanic eruptions, the atmosphere is thick and blocks most light to the surface. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 1500, 5000),
            new DescriptorFromTypeInteger("The thick atmosphere blocks most light to the surface and makes the only source of light the glow from the lava pools. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 1500, 5000),
            new DescriptorFromTypeInteger("The atmosphere is very thin with a light blue tint to it due to the light reflecting off the icy surface. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),
            new DescriptorFromTypeInteger("The atmosphere is very thin with a light blue tint to it due to the light reflecting of the icy surface. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),
            new DescriptorFromTypeInteger("<NAME> has a very thin and almost none existent atmosphere due to the freezing temperatures. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201)
        };


        /// <summary>
        /// Sea sentences drawn for every planet layout. When no row fits, PickSentence falls back
        /// to an empty string, so nothing is added.
        /// </summary>
        public IDescriptor[] Sea = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("Great oceans span most of <NAME> with a few small continents scattered here and there. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, 0, 300),
            new DescriptorFromTypeInteger("Great oceans span the planet which divide the many continents. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, 0, 300),
            new DescriptorFromTypeInteger("Great boundless oceans span most of <NAME> with some small islands scattered within.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean, 0, 300),
            new DescriptorFromTypeInteger("The seas and oceans on <NAME> are large and dangerous with storms frequently raging.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean, 0, 300),
            new DescriptorFromTypeInteger("Water is the the key to life on most planets however the seas on <NAME> are dangerous and destroy all chance of multicellular life forming.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean, 0, 300),
            new DescriptorFromTypeInteger("There is evidence that this planet once had great oceans, but where they once lie only desert can be seen. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Rocky, 400, 800)
        };

        /// <summary>
        /// Weather sentences, appended only when the planet's section value is 2, 3 or 4.
        /// </summary>
        public IDescriptor[] Weather = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("Frequent lightning storms and blizzards rage on the surface of <NAME> reducing the already low habitability closer to 0. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),
            new DescriptorFromTypeInteger("Violent snowstorms rage on the planets surface covering snow and ice with more layers of snow and ice. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),
            new DescriptorFromTypeInteger("Calm rain and wind is the worst that is thrown at the surface of <NAME>. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -200, 300),
            new DescriptorFromTypeInteger("Some storms rage on this planet, however they are rare and not very destructive. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -200, 300),
            new DescriptorFromTypeInteger("Tornadoes, lightning storms and tsunamis are some of the violent weather outbursts that can occur on <NAME>. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -200, 300),
            new DescriptorFromTypeInteger("The high temperatures on <NAME> cause dust and sand storms to rage reducing surface visibility. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 300, 800),
            new DescriptorFromTypeInteger("The scorching atmospheric temperature on <NAME> causes endless heat lightning throughout its sulphuric atmosphere. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 800, 1500),
            new DescriptorFromTypeInteger("To add to the uninhabitability of this planet acid rain falls from the clouds while frequent violent lightning storms rage throughout. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Lava, 1500, 5000)
        };

        /// <summary>
        /// Oddities, appended only when the planet's section value is 0, 1 or 4.
        /// </summary>
        public IDescriptor[] Anomaly = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("Large underground caverns can be found that reach far into the planet, spewing large rocks and  lava into the air. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Lava, 1500, 5000),
            new DescriptorFromTypeInteger("Derelict and destroyed mining stations can be spotted on the surface, remnants from alien visits to try and gather the expensive and rare materials. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Lava, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("Very little is visible on the surface of this planet only the high peaks of mountains. If life ever existed here they are long gone.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, -1000, -201),
            new DescriptorFromTypeInteger("Small ruins of what looks like cities lie on the surface of <NAME>. The beings who used to dwell here must have been quite intelligent. ", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 500, 800),
            new DescriptorFromTypeInteger("Subterranian tunnels lie just under the surface of <NAME> covering the entire planet. It is thought that this was the final attempt of an intelligent race of beings to escape the blistering radiation of their star.", SimpleBody.BodyType.Planet, SimpleBody.BodySubType.None, 801, 1500)
        };

        /// <summary>
        /// Star sentences, with one row for each star subtype.
        /// </summary>
        public IDescriptor[] ColorDesc = new IDescriptor[]
        {
            new DescriptorFromTypeInteger("This small yellow star has a very high surface temperature for its small size", SimpleBody.BodyType.Star, SimpleBody.BodySubType.YellowStar, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("This Red Giant is huge in size yet only has arround the same temperature as a younger Yellow Star. ", SimpleBody.BodyType.Star, SimpleBody.BodySubType.RedGiant, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("Blue Giants are a lot smaller than Red Giants yet gives off significantly more heat. ", SimpleBody.BodyType.Star, SimpleBody.BodySubType.BlueGiant, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("Being one of the largest stars, the Red Super Giant is also one of the coolest with a very low surface temperature. ", SimpleBody.BodyType.Star, SimpleBody.BodySubType.RedSuperGiant, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("The White Dwarf is tiny with around the same volume as planet however its mass is comparable to that of a yellow star. ", SimpleBody.BodyType.Star, SimpleBody.BodySubType.WhiteDwarf, int.MinValue, int.MaxValue)
        };

        /// <summary>
        /// Lower-case fragments written to finish the Gas Giant opening "What is known is however
        /// is ". Each row has the full int range, so only the type and subtype checks matter.
        /// </summary>
        public IDescriptor[] GasGiantFacts = new IDescriptor[]
        {

            new DescriptorFromTypeInteger("that the densities of the gas giants are much less than the densities of the rocky, terrestrial worlds of the solar system. ", SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("gas giants are not all gas. Beneath the heavy atmospheres there are layers of liquids such as hydrogen. ", SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue),
            new DescriptorFromTypeInteger("that the cores of the gas giants are crushed under tremendously high pressures and they are very hot. ", SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None, int.MinValue, int.MaxValue)
        };


        /// <summary>
        /// One sentence for each LifeStage, matched by AppliesToType on the stage rather than by
        /// temperature.
        /// </summary>
        public DescriptorFromType[] LifeDescriptions = new DescriptorFromType[]
        {
            new DescriptorFromType("<NAME> is lucky enough to be in an orbit with the perfect heat range of its star, such that it has developed simple single cell life. ", LifeStage.SingleCell),
            new DescriptorFromType("Life is evolving faster than ever on <NAME>. The once simple single cell life is now evolving. ", LifeStage.MultiCell),
            new DescriptorFromType("Various animals and birds now wander the surface of <NAME>, the planet is now their home. ", LifeStage.Animals),
            new DescriptorFromType("The life on <NAME> have come together as tribes, working together and becoming more intelligent. ", LifeStage.EarlySentientLife),
            new DescriptorFromType("The sky is no longer the limit for the life on <NAME>, they have launched their first rocket and are now a spacefaring people", LifeStage.LateSentientLife),
        };

        /// <summary>
        /// Copies every argument into the public fields that the builders and CompleteSentence read
        /// later.
        /// </summary>
        public DescriptionGenerator(int seed, float temperature, float mass, int collisions, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, float seaLevel, PlanetLifeHandler life)
        {
            Seed = seed;
            Temperature = temperature;
            Mass = mass;
            Collisions = collisions;
            Name = name;
            Type = type;
            SubType = subType;
            SeaLevel = seaLevel;
            Life = life;

            // Seeds Unity's global generator, which is shared with every other user of
            // UnityEngine.Random. Building a second generator reseeds it for all of them.
            Random.InitState(Seed);
        }

        /// <summary>
        /// Entry point. Every builder returns text that has already been through CompleteSentence.
        /// </summary>
        public string GenerateDescription()
        {
            switch (Type)
            {
                case SimpleBody.BodyType.Meteor:
                    return GenerateMeteorDescription();
                case SimpleBody.BodyType.Moon:
                    return GenerateMoonDescription();
                case SimpleBody.BodyType.Planet:
                    return GeneratePlanetDescription();
                case SimpleBody.BodyType.GasGiant:
                    return GenerateGasGiantDescription();
                case SimpleBody.BodyType.Star:
                    return GenerateStarDescription();
                default:
                    // Reached for any Type value other than the five handled cases. The text is
                    // returned without token processing.
                    return "Not enough body information. ";
            }
        }

        /// <summary>
        /// Meteors get one Surface sentence and no opening line.
        /// </summary>
        public string GenerateMeteorDescription()
        {
           return CompleteSentence(PickSentence(Surface, Temperature));
        }

        /// <summary>
        /// Follows the same single-table path as meteors. The result depends only on which Surface
        /// rows AppliesToInput accepts for a moon.
        /// </summary>
        public string GenerateMoonDescription()
        {
            //moons default description

            return CompleteSentence(PickSentence(Surface, Temperature));
        }

        /// <summary>
        /// Builds the opening, the section sentences and an optional life paragraph.
        /// Random.Range(0, 5) returns 0 to 4, which selects the layout. A value of 0 or 1 adds
        /// Anomaly, 2 or 3 adds Weather, and 4 adds both. In every layout these come after
        /// Atmosphere, Land and Sea.
        /// </summary>
        public string GeneratePlanetDescription()
        {
            //planets atmosphere based on temp restrictions
            //uses random to have random bonus sections

            int section = Random.Range(0, 5);
            // The opening is completed here, so its <MASS> word is fixed before anything is
            // appended. The final whole-text pass then mainly fills tokens in the appended
            // sections.
            string sentence = CompleteSentence(PickSentence(StartingSentence, Temperature));
            
            // Sections are appended raw, with their tokens still in place. A table with no fitting
            // row adds an empty string.
            if (section < 2)
            {
                sentence += PickSentence(Atmosphere, Temperature);
                sentence += PickSentence(Land, Temperature);
                sentence += PickSentence(Sea, Temperature);
                sentence += PickSentence(Anomaly, Temperature);
            }
            else if(section < 4)
            {
                sentence += PickSentence(Atmosphere, Temperature);
                sentence += PickSentence(Land, Temperature);
                sentence += PickSentence(Sea, Temperature);
                sentence += PickSentence(Weather, Temperature);
            }
            else if (section < 5)
            {
                sentence += PickSentence(Atmosphere, Temperature);
                sentence += PickSentence(Land, Temperature);
                sentence += PickSentence(Sea, Temperature);
                sentence += PickSentence(Weather, Temperature);
                sentence += PickSentence(Anomaly, Temperature);
            }

            if (Life != null)
            {
                // The two newlines set the life sentence apart as its own paragraph.
                sentence += "\n\n";
                sentence += PickLifeSentence(LifeDescriptions, Life.Stage);
            }

            // This pass fills the <NAME> and <TEMP> tokens left in the sections and the life
            // sentence. Each kind of token gets one picked word everywhere, so <TEMP> in two
            // sections reads the same.
            return CompleteSentence(sentence);
        }

        /// <summary>
        /// Joins the Gas Giant opening, which ends mid-clause, to one fact fragment that finishes
        /// it. No space is inserted between them, so the opening's trailing space separates the
        /// two.
        /// </summary>
        public string GenerateGasGiantDescription()
        {
            string sentence = CompleteSentence(PickSentence(StartingSentence, Temperature));
            sentence += CompleteSentence(PickSentence(GasGiantFacts, Temperature));

            return sentence;
        }

        /// <summary>
        /// Stars get only the opening line. For a YellowStar, &lt;SUBTYPE&gt; becomes Yellow Star.
        /// </summary>
        public string GenerateStarDescription()
        {
            string sentence = CompleteSentence(PickSentence(StartingSentence, Temperature));

            return sentence;
        }

        /// <summary>
        /// Collects the word of every entry that accepts value with the body's Type and SubType.
        /// "Unkown" seeds the list, so it is returned when nothing matches. A word listed by
        /// several matching entries is added once for each of them.
        /// </summary>
        public string PickWord(IDescriptor[] words, float value)
        {
            List<string> pickList = new List<string>();
            pickList.Add("Unkown");

            foreach (IDescriptor word in words)
            {
                if (word.AppliesToInput(value, Type, SubType))
                {
                    pickList.Add(word.Word);
                    // Remove deletes only the first "Unkown". After the first match there is none
                    // left, so later calls change nothing unless an entry's own word is "Unkown".
                    pickList.Remove("Unkown");
                }
            }
            return pickList.Random();
        }

        /// <summary>
        /// Uses the same filter as PickWord for whole sentences. An empty string is the fallback,
        /// so an unmatched table adds no text.
        /// </summary>
        public string PickSentence(IDescriptor[] words, float value)
        {
            List<string> pickList = new List<string>();
            // The empty placeholder is removed by the first match, just as "Unkown" is in
            // PickWord.
            pickList.Add(string.Empty);

            foreach (IDescriptor word in words)
            {
                if (word.AppliesToInput(value, Type, SubType))
                {
                    pickList.Add(word.Word);
                    pickList.Remove(string.Empty);
                }
            }
            return pickList.Random();
        }

        /// <summary>
        /// Filters by life stage alone. Temperature, type and subtype play no part here.
        /// </summary>
        public string PickLifeSentence(DescriptorFromType[] words, LifeStage stage)
        {
            List<string> pickList = new List<string>();
            pickList.Add(string.Empty);

            foreach (DescriptorFromType word in words)
            {
                if (word.AppliesToType(stage))
                {
                    pickList.Add(word.Word);
                    pickList.Remove(string.Empty);
                }
            }
            return pickList.Random();
        }

        /// <summary>
        /// Replaces each kind of token in a fixed order. Replace swaps every occurrence, and
        /// PickWord runs once per kind, so every &lt;MASS&gt; token in one call gets the same word.
        /// The Contains checks mean PickWord runs only for tokens that are present.
        /// </summary>
        public string CompleteSentence(string sentence)
        {
            if (sentence.Contains("<MASS>"))
            {
                sentence = sentence.Replace("<MASS>", PickWord(MassDescriptors, Mass));
            }
            if (sentence.Contains("<TEMP>"))
            {
                sentence = sentence.Replace("<TEMP>", PickWord(TempDescriptors, Temperature));
            }
            if (sentence.Contains("<NAME>"))
            {
                sentence = sentence.Replace("<NAME>", Name);
            }
            if (sentence.Contains("<COLLISIONS>"))
            {
                sentence = sentence.Replace("<COLLISIONS>", Collisions.ToString());
            }
            if (sentence.Contains("<SUBTYPE>"))
            {
                // The regex puts a space before each capital and Trim drops the leading one, so
                // RedSuperGiant becomes " Red Super Giant" and then "Red Super Giant".
                sentence = sentence.Replace("<SUBTYPE>", Regex.Replace(SubType.ToString(), "([A-Z])", " $1").Trim());
            }
            return sentence;
        }
    }
}
