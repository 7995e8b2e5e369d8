/*
 * Holds texture arrays assigned in the Inspector and, on Awake, builds two lookup lists from them
 * and registers an arrow end cap with Vectrosity. All gets each distinct texture from every
 * category array. AllPlanetTextures gets the distinct textures from only the nine surface
 * categories, Terrestrial through Tundra in field order, and leaves out gas giant, moon, crater,
 * detail, star and extra body textures. Both lists are rebuilt from scratch, so anything assigned
 * to them in the Inspector is discarded. Code that reads either list must run after this Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
	public class TexturesContainer : MonoBehaviour
	{
		public Texture2D ArrowLineTexture;
		public Texture2D ArrowTexture;
		public Texture2D CubeSphereCoordinateTexture;

		/// <summary>
		/// Filled in Awake with each texture once, in the order the arrays are walked: gas giant
		/// first, extra body last.
		/// </summary>
		public List<Texture2D> All;

		public Texture2D[] GasGiant;
		public Texture2D[] Terrestrial;
		public Texture2D[] Swamp;
		public Texture2D[] Rocky;
		public Texture2D[] Alien;
		public Texture2D[] Ocean;
		public Texture2D[] Ice;
		public Texture2D[] Desert;
		public Texture2D[] Lava;
		public Texture2D[] Tundra;
		public Texture2D[] Moon;
		public Texture2D[] Craters;
		public Texture2D[] Detail;
		public Texture2D[] Star;
		public Texture2D[] ExtraBody;

		/// <summary>
		/// Filled in Awake from the nine surface categories only, with each texture once.
		/// </summary>
		public List<Texture2D> AllPlanetTextures;		

		private void Awake ()
		{
			this.All = new List<Texture2D>();
			this.AllPlanetTextures = new List<Texture2D>();

			// Every array must be assigned, because a null array makes the foreach throw. Contains
			// is a linear scan, so a texture shared by two arrays is kept only where it first
			// appears.
			foreach (var texture in this.GasGiant)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}

			// Surface textures go into both lists. The two Contains checks are independent, so a
			// texture already in All from GasGiant can still be added to AllPlanetTextures.
			foreach (var texture in this.Terrestrial)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Rocky)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Swamp)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Alien)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Ocean)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Ice)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Desert)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Lava)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}

			foreach (var texture in this.Tundra)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
				if (!this.AllPlanetTextures.Contains(texture))
					this.AllPlanetTextures.Add(texture);
			}						

			// From here on, textures go into All only and never into AllPlanetTextures.
			foreach (var texture in this.Moon)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}

			foreach (var texture in this.Craters)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}

			foreach (var texture in this.Detail)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}

			foreach (var texture in this.Star)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}

			foreach (var texture in this.ExtraBody)
			{
				if (!this.All.Contains(texture))
					this.All.Add(texture);
			}


			// Registers an end cap named "Arrow" at the back end of a line, built from the line
			// texture followed by the arrow head texture.
			Vectrosity.VectorLine.SetEndCap("Arrow", Vectrosity.EndCap.Back, new Texture2D[] {
				this.ArrowLineTexture, this.ArrowTexture
			});
		}
	}
}
