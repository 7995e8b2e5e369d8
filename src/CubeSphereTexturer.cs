using UnityEngine;

/// <summary>
/// Owns the six face objects and the shared atlas textures, and fills the seam padding between
/// faces so bilinear sampling at face edges reads neighbour pixels.
/// </summary>
public class CubeSphereTexturer : SphereMeshTexturer {

    private CubeSphereSideTexture[] sides;
    public CubeSphereTexturer(SphereMesh sphere)
        : base(sphere) {

        sides = new CubeSphereSideTexture[6];

        for (int i = 0; i < sides.Length; i++) {
            // With a null sphere all six faces stay null, and any later ApplySideTexture or
            // Padding access fails.
            if (sphere != null) {
                sides[i] = new CubeSphereSideTexture(this, i, ((CubeSphere)sphere).SideTextureResolution);
            }
        }
    }

    public CubeSphereSideTexture[] Sides {
        get { return sides; }
    }

    public int Padding {
        get { return ((CubeSphere)sphere).Padding; }
    }

    public void ApplySideTexture(int textureIndex, int sideTextureIndex) {

        ApplySideTexture(textureIndex, sideTextureIndex, true, true, true, true);

    }

    /// <summary>
    /// Order matters: every face writes its region first, then the atlas is applied and padded.
    /// Padding reads the freshly written face pixels.
    /// </summary>
    public void ApplySideTexture(int textureIndex, int sideTextureIndex, bool applyRed, bool applyGreen, bool applyBlue, bool applyAlpha) {
        foreach (CubeSphereSideTexture side in sides) {
            side.ApplyTexture(textures[textureIndex], sideTextureIndex, applyRed, applyGreen, applyBlue, applyAlpha);
        }

        textures[textureIndex].Apply();

        ApplyPadding(textures[textureIndex]);
    }

    /// <summary>
    /// Copies edge strips of each face into the Padding-wide margins of the faces that meet it.
    /// Copies use the atlas origins computed in CubeSphereSideTexture.ApplyTexture, and the copies
    /// run in place in one texture, so source and destination regions are expected not to overlap
    /// within one call.
    /// </summary>
    private void ApplyPadding(Texture2D texture) {
        CubeSphere cubeSphere = (CubeSphere)sphere;

        // Later cases can overwrite padding written by earlier ones, so the case order affects the
        // corner pixels.
        for (int i = 0; i < sides.Length; i++) {
            switch (i) {
                case 0: // Top
                    // Then copy the image row left to the padded area
                    CopyPixels(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding, Padding + 1,
                               Padding, 2 * cubeSphere.SideTextureResolution + 3 * Padding,
                               cubeSphere.SideTextureResolution, Padding);

                    // And the same for right
                    CopyPixels(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding, // Right Column
                               2 * cubeSphere.SideTextureResolution + 2 * Padding - 1, // Bottom Row
                               Padding, cubeSphere.SideTextureResolution + 2 * Padding,
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the bottom row up to the top
                    CopyPixelsRotate(texture, Padding, cubeSphere.SideTextureResolution - 1,
                                     0, cubeSphere.SideTextureResolution + 3 * Padding,
                                     Padding, cubeSphere.SideTextureResolution,
                                     true, false);

                    // Copy the top row to the bottom
                    CopyPixelsRotate(texture, cubeSphere.SideTextureResolution + 3 * Padding, 2 * cubeSphere.SideTextureResolution + 2 * Padding - 1, // Bottom Row
                                     cubeSphere.SideTextureResolution + Padding, cubeSphere.SideTextureResolution + 3 * Padding,
                                     Padding, cubeSphere.SideTextureResolution,
                                     false, true);

                    break;
                case 1: // Left Side
                    // Copy the left column to the right
                    CopyPixelsRotate(texture, cubeSphere.SideTextureResolution - 1, cubeSphere.SideTextureResolution + 3 * Padding,
                                     cubeSphere.SideTextureResolution + 3 * Padding, 2 * cubeSphere.SideTextureResolution + 3 * Padding, // Padded Down
                                     cubeSphere.SideTextureResolution, Padding,
                                     true, false);

                    // Copy the right column to the left
                    CopyPixelsRotate(texture, 2 * cubeSphere.SideTextureResolution + 2 * Padding - 1, Padding, // Padded Left
                                     cubeSphere.SideTextureResolution + 3 * Padding, cubeSphere.SideTextureResolution + 2 * Padding,
                                     cubeSphere.SideTextureResolution, Padding,
                                     false, true);

                    // Copy the top row to the bottom padding
                    CopyPixels(texture, 3 * cubeSphere.SideTextureResolution + 4 * Padding - 1, cubeSphere.SideTextureResolution + 3 * Padding,   // Right Column
                               cubeSphere.SideTextureResolution + 2 * Padding, cubeSphere.SideTextureResolution + 3 * Padding,
                               Padding, cubeSphere.SideTextureResolution);

                    // Copy the bottom row to the top padding
                    CopyPixelsInverted(texture, 3 * cubeSphere.SideTextureResolution + 4 * Padding - 1, Padding,   // Right Column, Top Row
                                       2 * cubeSphere.SideTextureResolution + 3 * Padding, cubeSphere.SideTextureResolution + 3 * Padding,
                                       Padding, cubeSphere.SideTextureResolution,
                                       true, true);
                    break;
                case 2: // Bottom Side
                    // Copy the left column to the right
                    CopyPixels(texture, Padding, cubeSphere.SideTextureResolution + 3 * Padding + 1, // Left Column, Middle Row
                               2 * cubeSphere.SideTextureResolution + 5 * Padding, 2 * cubeSphere.SideTextureResolution + 3 * Padding, // Right
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the right column to the left
                    CopyPixels(texture, cubeSphere.SideTextureResolution + 3 * Padding, cubeSphere.SideTextureResolution - 1, // Right Column, Middle Row
                               2 * cubeSphere.SideTextureResolution + 5 * Padding, cubeSphere.SideTextureResolution + 2 * Padding, // Left (One Padding to the bottom)
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the top row to the bottom
                    CopyPixels(texture, cubeSphere.SideTextureResolution - 1, Padding, // Middle Column, Top Row
                               2 * cubeSphere.SideTextureResolution + 4 * Padding, cubeSphere.SideTextureResolution + 3 * Padding, // Bottom
                               Padding, cubeSphere.SideTextureResolution);

                    // Copy the bottom row to the top
                    CopyPixels(texture, cubeSphere.SideTextureResolution + 3 * Padding + 1, cubeSphere.SideTextureResolution + 3 * Padding, // Middle Column, Bottom Row
                               3 * cubeSphere.SideTextureResolution + 5 * Padding, cubeSphere.SideTextureResolution + 3 * Padding, // Middle Column, Top Row (Left one padding)
                               Padding, cubeSphere.SideTextureResolution);
                    break;
                case 3: // Right Side
                    // Copy the left column to the bottom
                    CopyPixelsRotate(texture, Padding + 1, cubeSphere.SideTextureResolution + 3 * Padding,
                                     Padding, cubeSphere.SideTextureResolution + Padding,
                                     cubeSphere.SideTextureResolution, Padding,
                                     false, true);

                    // Copy the right column to the top
                    CopyPixelsRotate(texture, cubeSphere.SideTextureResolution + 3 * Padding + 1, Padding,  // Middle Column, Top Row
                                     Padding, 0, // Top, one padding to the left
                                     cubeSphere.SideTextureResolution, Padding,
                                     true, false);

                    // Copy the top row to the bottom
                    CopyPixels(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding + 1, cubeSphere.SideTextureResolution + 3 * Padding, // Right Side, start of middle row
                               cubeSphere.SideTextureResolution + Padding, Padding,
                               Padding, cubeSphere.SideTextureResolution);

                    // Copy the bottom row to the top
                    CopyPixelsInverted(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding + 1, Padding,   // Right Side, Top Row
                                       0, Padding,
                                       Padding, cubeSphere.SideTextureResolution,
                                       true, true);

                    break;
                case 4: // Front Side
                    // Copy the left column to the right
                    CopyPixels(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding, cubeSphere.SideTextureResolution + 3 * Padding + 1,
                               cubeSphere.SideTextureResolution + 3 * Padding, cubeSphere.SideTextureResolution + Padding,
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the right column to the left
                    CopyPixels(texture, 2 * cubeSphere.SideTextureResolution + 5 * Padding, cubeSphere.SideTextureResolution - 1,
                               cubeSphere.SideTextureResolution + 3 * Padding, 0,
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the top row to the bottom
                    CopyPixelsRotate(texture, Padding, Padding + 1,
                                     cubeSphere.SideTextureResolution + 2 * Padding, Padding,
                                     Padding, cubeSphere.SideTextureResolution,
                                     false, true);

                    // Copy the bottom row to the top
                    CopyPixelsRotate(texture, cubeSphere.SideTextureResolution + 3 * Padding, cubeSphere.SideTextureResolution + 3 * Padding + 1,
                                     2 * cubeSphere.SideTextureResolution + 3 * Padding, Padding,
                                     Padding, cubeSphere.SideTextureResolution,
                                     true, false);
                    break;
                case 5: // Back Side
                        // Copy the left column to the right
                    CopyPixels(texture, cubeSphere.SideTextureResolution + 3 * Padding, Padding + 1,
                               2 * cubeSphere.SideTextureResolution + 5 * Padding, cubeSphere.SideTextureResolution + Padding,
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the right column to the left
                    CopyPixels(texture, Padding, 2 * cubeSphere.SideTextureResolution + 2 * Padding - 1,
                               2 * cubeSphere.SideTextureResolution + 5 * Padding, 0,
                               cubeSphere.SideTextureResolution, Padding);

                    // Copy the top row to the bottom
                    CopyPixelsInverted(texture, Padding + 1, Padding,
                                       2 * cubeSphere.SideTextureResolution + 4 * Padding, Padding,
                                       Padding, cubeSphere.SideTextureResolution,
                                       true, true);

                    // Copy the bottom row to the top
                    CopyPixelsInverted(texture, 2 * cubeSphere.SideTextureResolution + 2 * Padding - 1, cubeSphere.SideTextureResolution + 3 * Padding,
                                       3 * cubeSphere.SideTextureResolution + 5 * Padding, Padding,
                                       Padding, cubeSphere.SideTextureResolution,
                                       true, true);
                    break;
            }

        }

        // A single upload after all strips are written. GetPixel within this pass reads the CPU
        // copy, so earlier writes are already visible.
        texture.Apply();
    }


    /// <summary>
    /// Straight copy of a width by height block. Overlapping source and destination give
    /// order-dependent results.
    /// </summary>
    private void CopyPixels(Texture2D texture,
                            int srcX, int srcY,
                            int dstX, int dstY,
                            int width, int height) {
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                texture.SetPixel(dstX + x, dstY + y, texture.GetPixel(srcX + x, srcY + y));
            }
        }
    }

    /// <summary>
    /// Mirrors the source along the chosen axes. For example, with width 4 and invertX set, dst x 0
    /// reads src x 3.
    /// </summary>
    private void CopyPixelsInverted(Texture2D texture,
                                    int srcX, int srcY,
                                    int dstX, int dstY,
                                    int width, int height,
                                    bool invertX, bool invertY) {
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                texture.SetPixel(dstX + x, dstY + y, texture.GetPixel(!invertX ? srcX + x : srcX + width - x - 1,
                                                                      !invertY ? srcY + y : srcY + height - y - 1));
            }
        }
    }

    /// <summary>
    /// Swaps axes, so a source column becomes a destination row. Source reads cover height columns
    /// and width rows. The invert flags then mirror along the swapped axes, giving a 90 degree turn
    /// in either direction.
    /// </summary>
    private void CopyPixelsRotate(Texture2D texture,
                                  int srcX, int srcY,
                                  int dstX, int dstY,
                                  int width, int height,
                                  bool invertX, bool invertY) {

        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                texture.SetPixel(dstX + x, dstY + y, texture.GetPixel(!invertX ? srcX + y : srcX + height - y - 1,
                                                                      !invertY ? srcY + x : srcY + width - x - 1));
            }
        }

    }

    /// <summary>
    /// Returns zero, so ProcessHeightMapWorldSpace on a cube sphere produces an all-zero normal
    /// map.
    /// </summary>
    public override Vector3 GetCartesianCoordinate(int index, int x, int y) {

        // Not needed

        return Vector3.zero;

    }
}
