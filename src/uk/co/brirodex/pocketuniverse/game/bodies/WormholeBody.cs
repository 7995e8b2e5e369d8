/*
 * Declares a body type that adds nothing to SimpleBody beyond an empty constructor.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies {

    public class WormholeBody : SimpleBody {
        #region Public Constructors

        public WormholeBody () {
            return;
        }

        #endregion

    }

}
