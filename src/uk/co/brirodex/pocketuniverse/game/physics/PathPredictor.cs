/*
 * Predicts and draws the future path of a moving body. PredictPath advances the body with velocity
 * Verlet integration under the gravity of the other bodies in the game, and CreateCurve turns the
 * collected points into a spline drawn in 3D. The end flag is shared: CalculateForce sets it when
 * the path touches a body, and PredictPath clears it and stops. Each prediction replaces the
 * previous line, and disabling the component removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game.bodies;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.physics
{
    public class PathPredictor : MonoBehaviour
    {
        /// <summary>
        /// With Timestep 0.5 and 100 Iterations, the path spans at most 50 time units and 101
        /// points.
        /// </summary>
        public float Timestep = 0.5f;
        public int Iterations = 100;

        private VectorLine curve;
        private bool end = false;
        private Vector3[] linePoints;
        
        private void CreateCurve(Vector3[] points)
        {
            if(!this.enabled)
                return;
            // Any earlier line is destroyed first, so only one predicted path is drawn at a time.
            if (curve != null)
            {
                RemovePath();
            }

            if (linePoints == null)
                linePoints = new Vector3[points.Length * 50];
             
            VectorLine.SetCamera3D(Bootstrap.GetInstance().Game.Camera);
            curve = VectorLine.SetLine3D(Color.white, points);
            curve.lineType = LineType.Continuous;
            curve.MakeSpline(points);

            curve.lineWidth = 30f;
            curve.endCap = "Arrow";
            curve.material = Bootstrap.GetInstance().Resources.Materials.PathCurve;
            
            MeshRenderer renderer = curve.rectTransform.GetComponent<MeshRenderer>();
            renderer.receiveShadows = false;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            // The mesh goes on the layer named Vectrosity, which must exist in the project's layer
            // settings.
            renderer.gameObject.layer = LayerMask.NameToLayer("Vectrosity");
            
            curve.Draw3D();
        }
        
        public void RemovePath()
        {
            if (curve != null)
            {
                VectorLine.Destroy(ref curve);
            }
        }

        /// <summary>
        /// Nothing is computed or drawn while the component is disabled. Position and velocity are
        /// Vector3 structs, so changing them here leaves the caller's values unchanged.
        /// </summary>
        public void PredictPath(float mass, Vector3 position, Vector3 velocity, float radius)
        {
            if(!this.enabled)
                return;
            int iterations = Iterations;
            List<Vector3> lineVertices = new List<Vector3>();
            lineVertices.Add(position);
            
            var timestep = Timestep;
            Vector3 gravForce = Vector3.zero;
            Vector3 oldAcceleration = gravForce;
            Vector3 newAcceleration = oldAcceleration;
            // Each step moves position by v*dt + a*dt²/2, then recomputes acceleration at the new
            // position and moves velocity by the average of the old and new accelerations times
            // dt.
            for (int i = 0; i < iterations; i++)
            {
                gravForce = CalculateForce(mass, position, radius);
                // A mass of zero makes this division give infinite or NaN components.
                oldAcceleration = gravForce / mass;
                position = position + timestep * (velocity + timestep * oldAcceleration / 2.0f);

                gravForce = CalculateForce(mass, position, radius);
                newAcceleration = gravForce / mass;
                velocity = velocity + timestep * (oldAcceleration + newAcceleration) / 2.0f;

                // The point is added before the end check, so the path includes the step that
                // reached another body.
                lineVertices.Add(position);
                if (end)
                {
                    // Clearing the flag here lets the next prediction start without stopping at
                    // once.
                    end = false;
                    break;
                }
            }
            
            CreateCurve(lineVertices.ToArray());
        }



        /// <summary>
        /// Sums the pull from every body except the one the move-mode controller holds, and
        /// reverses it for bodies with repulsive gravity. It sets end when the position lies within
        /// half a body's x scale plus radius: a body of scale 4 and a radius of 1 trigger it within
        /// 3 units.
        /// </summary>
        private Vector3 CalculateForce(float mass, Vector3 position, float radius){

            GameController g = Bootstrap.GetInstance().Game;
            List<SimpleBody> bodies = g.Bodies;
            PhysicsController physics = g.Physics;
            Vector3 gravForce = Vector3.zero;

            foreach(SimpleBody body in bodies){
                if(body == Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeController.Body)
                    continue; // skip self
                
                // A body at exactly this position adds no force, but it is still tested by the
                // contact check below.
                if (body.transform.position != position)
                {
                    gravForce += (body.IsRepulsiveGravity ? -1f : 1f) *
                        physics.CalculateGravitationalForce(mass, position, body.Mass, body.Position);
                }
                Vector3 direction = body.transform.position - position;
                if (direction.magnitude < body.gameObject.transform.localScale.x * 0.5f + radius) {
                    end = true;
                }

            }
            return gravForce;
        }
        
        
        void OnDisable()
        {
            // Removing the path on disable keeps an old predicted line from staying on screen.
            RemovePath();
        }
    }
}
