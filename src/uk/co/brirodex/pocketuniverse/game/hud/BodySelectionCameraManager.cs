/*
 * Builds an off-screen column of body previews for the selection menu and points three preview
 * cameras at the selected option and its neighbours. Populate creates one container per ordered
 * body prefab, stacked downward DistanceBetweenBodies apart, and stores it on the prefab as
 * CameraSpaceTransform. ReorderBodies restacks the containers after the order changes.
 * OnSelectedObjectChanged turns a menu option's sibling index into a vertical position, so option
 * order must match the prefab order. Camera and texture index 0 is the selection, 1 the option
 * before it and 2 the option after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;

namespace uk.co.brirodex.pocketuniverse.game.hud {
    public class BodySelectionCameraManager : MonoBehaviour {
        public Transform Container;
        public Camera[] Cameras;
        public RenderTexture[] RenderTextures;
        public GameObject[] BodyContainers;

        public float DistanceBetweenBodies = 10.0f;

        public void Populate () {
            float offset = 0;
            List<SimpleBodyPrefab> prefabs = Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.OrderedList;

            // First, destroy old containers
            if (BodyContainers != null) {
                foreach (GameObject container in BodyContainers) {
                    Destroy(container);
                }
            }

            BodyContainers = new GameObject[prefabs.Count];

            int i = 0;
            foreach (SimpleBodyPrefab body in prefabs) {
                GameObject go = new GameObject();
                CameraSpaceTransformTracker tracker = go.AddComponent<CameraSpaceTransformTracker>();
                tracker.Prefab = body;

                BodyContainers[i] = go;

                // The prefab keeps this container, which is read later to retarget its billboards.
                body.CameraSpaceTransform = go.transform;
                if (body.RenderedObject != null) {
                    GameObject renderedObject = Instantiate(body.RenderedObject);
                    renderedObject.transform.SetParent(body.CameraSpaceTransform, false);
                }

                go.transform.SetParent(Container, false);
                // Set in world space after parenting, so the containers sit at y 0, -10, -20 and
                // so on with the default spacing.
                go.transform.position = new Vector3(0, -offset, 0);
                go.transform.localScale *= 2.0f;
                // Moves the container and its rendered copy onto this manager's layer.
                LorriRioUtils.SetLayerRecursively(go, this.gameObject.layer);
                offset += DistanceBetweenBodies;

                i++;
            }
        }

        public void ReorderBodies () {
            List<SimpleBodyPrefab> prefabs = Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.OrderedList;

            foreach (GameObject container in BodyContainers) {
                int index = prefabs.IndexOf(container.GetComponent<CameraSpaceTransformTracker>().Prefab);
                // A prefab missing from the list gives index -1, which puts its container one
                // spacing above the first.
                container.transform.position = new Vector3(0, -index * DistanceBetweenBodies, 0);
            }
        }

        public void OnSelectedObjectChanged (GameObject obj) {
            int index = obj.transform.GetSiblingIndex();
            int indexBefore = index-1;
            int indexAfter = index+1;
            // At either end, the neighbour folds back inward. With 5 options, index 0 gets 1 as
            // its before option, and index 4 gets 3 as its after option.
            if (indexBefore < 0) {
                indexBefore += 2;
            }else if(indexAfter >= obj.transform.parent.childCount) {
                indexAfter -= 2;
            }
            BodyOptionView bov = obj.GetComponent<BodyOptionView>();
            bov.Image.texture = RenderTextures[0];
            // The camera moves to the option's row and keeps its own z, so it frames that
            // container.
            Cameras[0].transform.position = new Vector3(0, -index * DistanceBetweenBodies, Cameras[0].transform.position.z);
            if (bov.Prefab != null) {
                // Billboards inside the preview are turned to face the preview camera that renders
                // them.
                List<CameraFacingBillboard> cfbs = bov.Prefab.CameraSpaceTransform.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();
                foreach (CameraFacingBillboard c in cfbs) {
                    c.CameraToFace = Cameras[0];
                }
            }

            // The before camera is updated only with at least two options, and the after camera
            // only with at least three.
            if (obj.transform.parent.childCount > 1) {
                BodyOptionView bovBefore = obj.transform.parent.GetChild(indexBefore).GetComponent<BodyOptionView>();
                bovBefore.Image.texture = RenderTextures[1];
                Cameras[1].transform.position = new Vector3(0, -indexBefore * DistanceBetweenBodies, Cameras[1].transform.position.z);
                if (bovBefore.Prefab != null) {
                    List<CameraFacingBillboard> cfbsBefore = bovBefore.Prefab.CameraSpaceTransform.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();
                    foreach (CameraFacingBillboard c in cfbsBefore) {
                        c.CameraToFace = Cameras[1];
                    }
                }
            }

            if (obj.transform.parent.childCount > 2) {
                BodyOptionView bovAfter = obj.transform.parent.GetChild(indexAfter).GetComponent<BodyOptionView>();
                bovAfter.Image.texture = RenderTextures[2];
                Cameras[2].transform.position = new Vector3(0, -indexAfter * DistanceBetweenBodies, Cameras[2].transform.position.z);
                if (bovAfter.Prefab != null) {
                    List<CameraFacingBillboard> cfbsAfter = bovAfter.Prefab.CameraSpaceTransform.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();
                    foreach (CameraFacingBillboard c in cfbsAfter) {
                        c.CameraToFace = Cameras[2];
                    }
                }
            }
        }
    }
}
