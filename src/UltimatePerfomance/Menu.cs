/*
 * Lowers the game's graphics console variables and sets view-model flags according to the add-on's
 * settings. When the component is enabled, OnEnable loads the settings and runs OptimizeSetting
 * only if OptimizeOption is true. OptimizeSetting always runs the wave, shadow and view-model
 * updates, each of which reads its own Settings entry. Then, again only when OptimizeOption is
 * true, it writes fixed floats and ConfigValues-derived ints and flags to the terrain, tree,
 * water, graphics, grass, mesh, particle, decor and instrument variables. UpdateSettings reads
 * most of those variables and writes each one back through its setter. All shared state is the
 * static ConVar members plus the Settings entries, because every setter and getter is a one-line
 * wrapper.
 */
using System.Diagnostics;

namespace TorleDor.UltimatePerfomance
{
    /// <summary>
    /// A Unity component whose only instance behaviour is OnEnable; every other member is static
    /// and can run without an instance.
    /// </summary>
    internal class Menu : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Unity calls this each time the component becomes enabled, so the settings are reloaded
        /// and the optimization is applied again on every enable, not only the first.
        /// </summary>
        void OnEnable()
        {
            AssertMenuEnabled(true);
            {
                // LoadSettings runs before OptimizeOption is read, so the read sees whatever
                // LoadSettings set up rather than an earlier value.
                Settings.LoadSettings();
                // With OptimizeOption false, this path writes nothing to any ConVar, not even the
                // wave, shadow and view-model values that OptimizeSetting would otherwise apply
                // without checking the option.
                if (!Settings.OptimizeOption.Value) return;
                OptimizeSetting();
            }
        }

        /// <summary>
        /// Applies the full low-quality profile. The first four calls depend only on their own
        /// options, and the rest is gated on OptimizeOption a second time, so this method gives the
        /// same result whether or not the caller has checked that option.
        /// </summary>
        internal static void OptimizeSetting()
        {
            AssertOptimizeEnabled(true);

            // These four always run, even when OptimizeOption is false. Each one picks its value
            // from its own Settings entry.
            UpdateWaves();
            UpdateShadows();
            UpdateLongHand();
            UpdateLeftRightHand();
            if (!Settings.OptimizeOption.Value) return;

            // The fixed floats written by this block are terrain 1, trees 0, draw distance 400,
            // LOD bias 0.25, and grass, grass01, mesh, particle and decor all 0. The int arguments
            // are ConfigValues.boi results over ConfigValues fields and are passed on unchanged.
            SetTerrainQuality(1f);
            SetTreeQuality(0f);
            SetWaterQuality(ConfigValues.boi(ConfigValues.ajs + ConfigValues.ajt % ConfigValues.aju ^ ConfigValues.jc));
            SetWaterReflections(ConfigValues.boi((ConfigValues.ajv ^ ~ConfigValues.ajw) + ConfigValues.jc));
            SetDrawDistance(400f);
            SetShowTexelDensity(ConfigValues.boi(ConfigValues.ajx + (ConfigValues.ajy | ConfigValues.ajz) ^ ConfigValues.jc));
            SetGraphicsQuality(ConfigValues.boi(ConfigValues.aka - (ConfigValues.akb >> ConfigValues.akc) - ConfigValues.jc));
            SetLodBias(0.25f);
            SetAnisotropy(ConfigValues.boi(ConfigValues.akd + ConfigValues.jc));
            SetShowTexelDensity(ConfigValues.boi(ConfigValues.ake + (ConfigValues.akf >> ConfigValues.akg) - ConfigValues.jc));
            SetShaderLod(ConfigValues.boi(ConfigValues.akh + ConfigValues.jc));
            SetParallax(ConfigValues.boi((ConfigValues.aki ^ ConfigValues.akj) << ConfigValues.jc));
            // Boolean ConVars receive the ConfigValues int tested with != 0, so any nonzero
            // result, positive or negative, turns the flag on.
            SetGrassDisplacement(ConfigValues.boi(ConfigValues.akk ^ (ConfigValues.akl | ConfigValues.akm) ^ ConfigValues.jc) != 0);
            SetGrassQuality(0f);
            SetGrassQuality01(0f);
            SetTreeMeshes(ConfigValues.boi(ConfigValues.akn + (ConfigValues.ako >> ConfigValues.akp) - ConfigValues.jc));
            SetMeshQuality(0f);
            SetParticleQuality(0f);
            SetDecorQuality(0f);
            SetProcessSustainPedal(ConfigValues.boi((ConfigValues.akq ^ ConfigValues.akr >> ConfigValues.aks) - ConfigValues.jc) != 0);
            SetGrassShadows(ConfigValues.boi(ConfigValues.akt + ConfigValues.aku << ConfigValues.jc) != 0);
            SetContactShadows(ConfigValues.boi(ConfigValues.akv + ~ConfigValues.akw + ConfigValues.jc) != 0);
        }

        /// <summary>
        /// Sets the waves flag by comparing WavesOption, taken as 1 or 0, with an int from
        /// ConfigValues.boi. For example, if the option is true (1) and the int is 1, waves is set
        /// true. If the int is 0, the same option value sets it false.
        /// </summary>
        internal static void UpdateWaves()
        {
            AssertWavesEnabled(true);

            SetWaves((Settings.WavesOption.Value ? 1 : 0) == ConfigValues.boi((ConfigValues.akx ^ ConfigValues.aky) << ConfigValues.jc));
        }

        /// <summary>
        /// Uses the same match test as UpdateWaves, with LongHandOption and its own ConfigValues
        /// expression, and writes the result to the view-model FOV-scale flag.
        /// </summary>
        internal static void UpdateLongHand()
        {
            AssertLongHandEnabled(true);

            SetVmFovScale((Settings.LongHandOption.Value ? 1 : 0) == ConfigValues.boi((ConfigValues.akz ^ ConfigValues.ala) << ConfigValues.jc));
        }

        /// <summary>
        /// Uses the same match test with LeftRightHandOption, and the result goes to the view-model
        /// horizontal-flip flag.
        /// </summary>
        internal static void UpdateLeftRightHand()
        {
            AssertLeftRightEnabled(true);

            SetVmHorizontalFlip((Settings.LeftRightHandOption.Value ? 1 : 0) == ConfigValues.boi(ConfigValues.akq << ConfigValues.jc));
        }

        /// <summary>
        /// Chooses one of two fixed shadow profiles. The flag b decides which one: true writes
        /// distance 40 with one set of cascades, mode, quality and lights, and false writes
        /// distance 0 with another set.
        /// </summary>
        internal static void UpdateShadows()
        {
            AssertShadowsEnabled(true);

            bool b;
            if (!Settings.ShadowsOption.Value)
            {
                // When ShadowsOption is false, dh is either ConfigValues.ald or
                // ConfigValues.akq, depending on whether alb is greater than alc. Then
                // OptimizeOption, as 1 or 0, must equal the boi result for b to be true.
                int dh = ConfigValues.alb > ConfigValues.alc ? ConfigValues.ald : ConfigValues.akq;
                b = (Settings.OptimizeOption.Value ? 1 : 0) == ConfigValues.boi(dh >> ConfigValues.jc);
            }
            else
            {
                // When ShadowsOption is true, OptimizeOption plays no part and b depends only on
                // whether this ConfigValues expression is nonzero.
                b = ConfigValues.boi(ConfigValues.ale - ~ConfigValues.alf + ConfigValues.jc) != 0;
            }

            if (b)
            {
                SetShadowCascades(ConfigValues.boi(ConfigValues.alg - (ConfigValues.alh << ConfigValues.ali) - ConfigValues.jc));
                // The distance in this profile is fixed at 40. Cascades are written before it
                // here, but after it in the other branch.
                SetShadowDistance(40f);
                SetShadowMode(ConfigValues.boi((ConfigValues.alj ^ ConfigValues.alk << ConfigValues.all) - ConfigValues.jc));
                SetShadowQuality(ConfigValues.boi(ConfigValues.alm - ~ConfigValues.aln + ConfigValues.jc));
                SetShadowLights(ConfigValues.boi(ConfigValues.alo + (ConfigValues.alp << ConfigValues.alq) - ConfigValues.jc));
                // This early return keeps the second profile below from overwriting the values
                // just written.
                return;
            }

            // Distance 0 is written first, followed by the cascades, mode, quality and lights of
            // the second profile.
            SetShadowDistance(0f);
            SetShadowCascades(ConfigValues.boi(ConfigValues.alr + (ConfigValues.als << ConfigValues.alt) - ConfigValues.jc));
            SetShadowMode(ConfigValues.boi(ConfigValues.alu - (ConfigValues.alv << ConfigValues.alw) - ConfigValues.jc));
            SetShadowQuality(ConfigValues.boi(ConfigValues.alx - -ConfigValues.aly + ConfigValues.jc));
            SetShadowLights(ConfigValues.boi(ConfigValues.alz + (ConfigValues.ama >> ConfigValues.amb) - ConfigValues.jc));
        }

        /// <summary>
        /// Reads each variable and writes it straight back through its setter, so the stored value
        /// stays the same and only the setter's own behaviour runs again. Each Get comes right
        /// before its Set. DrawDistance, the shadow cascades, mode, quality and lights, and both
        /// view-model flags are not included.
        /// </summary>
        internal static void UpdateSettings()
        {
            AssertSettingsEnabled(true);

            SetTerrainQuality(GetTerrainQuality());
            SetTreeQuality(GetTreeQuality());
            SetWaterQuality(GetWaterQuality());
            SetWaterReflections(GetWaterReflections());
            SetTreeMeshes(GetTreeMeshes());
            SetWaves(GetWaves());
            SetShowTexelDensity(GetShowTexelDensity());
            SetGraphicsQuality(GetGraphicsQuality());
            SetLodBias(GetLodBias());
            SetAnisotropy(GetAnisotropy());
            SetShowTexelDensity(GetShowTexelDensity());
            SetShadowDistance(GetShadowDistance());
            SetShaderLod(GetShaderLod());
            SetParallax(GetParallax());
            SetGrassDisplacement(GetGrassDisplacement());
            SetGrassQuality(GetGrassQuality());
            SetGrassQuality01(GetGrassQuality01());
            SetMeshQuality(GetMeshQuality());
            SetParticleQuality(GetParticleQuality());
            SetDecorQuality(GetDecorQuality());
            SetProcessSustainPedal(GetProcessSustainPedal());
            SetGrassShadows(GetGrassShadows());
            SetContactShadows(GetContactShadows());
        }

        /// <summary>
        /// Unity normally creates components itself, so this runs when the component is added. It
        /// only makes a debug assertion.
        /// </summary>
        public Menu()
        {
            AssertConstructed(true);
        }

        /// <summary>
        /// Every Assert helper below asserts its argument. Debug.Assert from
        /// System.Diagnostics is Conditional on DEBUG, so these calls have effect only in builds
        /// that define DEBUG. Every shown caller passes true, so none of them fails.
        /// </summary>
        internal static void AssertMenuEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertOptimizeEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertWavesEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertLongHandEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertLeftRightEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertShadowsEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertSettingsEnabled(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        internal static void AssertConstructed(bool b)
        {
            Debug.Assert(true);
            Debug.Assert(b);
        }

        /// <summary>
        /// Each setter from here down assigns one static ConVar member, and the parameter is named
        /// b whatever its type. Range checks or side effects, if any, belong to the ConVar member
        /// and not to this wrapper.
        /// </summary>
        internal static void SetProcessSustainPedal(bool b)
        {
            ConVar.instruments.processSustainPedal = b;
        }

        internal static void SetParticleQuality(float b)
        {
            ConVar.Particle.quality = b;
        }

        internal static void SetTerrainQuality(float b)
        {
            ConVar.Terrain.quality = b;
        }

        internal static void SetTreeQuality(float b)
        {
            ConVar.Tree.quality = b;
        }

        /// <summary>
        /// Water settings take ints rather than floats, which is why OptimizeSetting passes boi
        /// results here instead of float literals.
        /// </summary>
        internal static void SetWaterQuality(int b)
        {
            ConVar.Water.quality = b;
        }

        internal static void SetContactShadows(bool b)
        {
            ConVar.Graphics.contactshadows = b;
        }

        internal static void SetWaterReflections(int b)
        {
            ConVar.Water.reflections = b;
        }

        /// <summary>
        /// Only OptimizeSetting writes DrawDistance, with 400. UpdateSettings does not read or
        /// rewrite it.
        /// </summary>
        internal static void SetDrawDistance(float b)
        {
            ConVar.Graphics.drawdistance = b;
        }

        internal static void SetShowTexelDensity(int b)
        {
            ConVar.Graphics.showtexeldensity = b;
        }

        internal static void SetGraphicsQuality(int b)
        {
            ConVar.Graphics.quality = b;
        }

        internal static void SetLodBias(float b)
        {
            ConVar.Graphics.lodbias = b;
        }

        internal static void SetAnisotropy(int b)
        {
            ConVar.Graphics.af = b;
        }

        internal static void SetShaderLod(int b)
        {
            ConVar.Graphics.shaderlod = b;
        }

        internal static void SetMeshQuality(float b)
        {
            ConVar.Mesh.quality = b;
        }

        internal static void SetParallax(int b)
        {
            ConVar.Graphics.parallax = b;
        }

        internal static void SetDecorQuality(float b)
        {
            ConVar.Decor.quality = b;
        }

        internal static void SetGrassDisplacement(bool b)
        {
            ConVar.Grass.displacement = b;
        }

        internal static void SetGrassQuality(float b)
        {
            ConVar.Grass.quality = b;
        }

        internal static void SetGrassShadows(bool b)
        {
            ConVar.Graphics.grassshadows = b;
        }

        internal static void SetGrassQuality01(float b)
        {
            ConVar.Grass.quality01 = b;
        }

        internal static void SetTreeMeshes(int b)
        {
            ConVar.Tree.meshes = b;
        }

        internal static void SetWaves(bool b)
        {
            ConVar.Graphics.waves = b;
        }

        /// <summary>
        /// Written only by UpdateLongHand, from LongHandOption. No getter exists, so UpdateSettings
        /// leaves this flag alone.
        /// </summary>
        internal static void SetVmFovScale(bool b)
        {
            ConVar.Graphics.vm_fov_scale = b;
        }

        /// <summary>
        /// Written only by UpdateLeftRightHand, from LeftRightHandOption, and, like the FOV-scale flag,
        /// it is not part of UpdateSettings.
        /// </summary>
        internal static void SetVmHorizontalFlip(bool b)
        {
            ConVar.Graphics.vm_horizontal_flip = b;
        }

        /// <summary>
        /// The shadow setters from here on are called only by UpdateShadows and, for distance, by
        /// UpdateSettings. The branch taken in UpdateShadows decides the values.
        /// </summary>
        internal static void SetShadowCascades(int b)
        {
            ConVar.Graphics.shadowcascades = b;
        }

        internal static void SetShadowMode(int b)
        {
            ConVar.Graphics.shadowmode = b;
        }

        internal static void SetShadowDistance(float b)
        {
            ConVar.Graphics.shadowdistance = b;
        }

        internal static void SetShadowQuality(int b)
        {
            ConVar.Graphics.shadowquality = b;
        }

        internal static void SetShadowLights(int b)
        {
            ConVar.Graphics.shadowlights = b;
        }

        /// <summary>
        /// Each getter from here down returns one static ConVar member with the same type as the
        /// matching setter. UpdateSettings uses them to write the current values back.
        /// </summary>
        internal static float GetTerrainQuality()
        {
            return ConVar.Terrain.quality;
        }

        internal static float GetDecorQuality()
        {
            return ConVar.Decor.quality;
        }

        internal static float GetTreeQuality()
        {
            return ConVar.Tree.quality;
        }

        internal static int GetWaterQuality()
        {
            return ConVar.Water.quality;
        }

        internal static int GetWaterReflections()
        {
            return ConVar.Water.reflections;
        }

        internal static bool GetGrassShadows()
        {
            return ConVar.Graphics.grassshadows;
        }

        internal static int GetTreeMeshes()
        {
            return ConVar.Tree.meshes;
        }

        internal static bool GetWaves()
        {
            return ConVar.Graphics.waves;
        }

        internal static int GetShowTexelDensity()
        {
            return ConVar.Graphics.showtexeldensity;
        }

        internal static bool GetContactShadows()
        {
            return ConVar.Graphics.contactshadows;
        }

        internal static int GetGraphicsQuality()
        {
            return ConVar.Graphics.quality;
        }

        internal static float GetLodBias()
        {
            return ConVar.Graphics.lodbias;
        }

        internal static bool GetProcessSustainPedal()
        {
            return ConVar.instruments.processSustainPedal;
        }

        internal static int GetAnisotropy()
        {
            return ConVar.Graphics.af;
        }

        internal static float GetParticleQuality()
        {
            return ConVar.Particle.quality;
        }

        /// <summary>
        /// ShadowDistance is the only shadow value with a getter, so it is the only one
        /// UpdateSettings writes back. This undoes nothing that UpdateShadows set.
        /// </summary>
        internal static float GetShadowDistance()
        {
            return ConVar.Graphics.shadowdistance;
        }

        internal static int GetShaderLod()
        {
            return ConVar.Graphics.shaderlod;
        }

        internal static int GetParallax()
        {
            return ConVar.Graphics.parallax;
        }

        internal static bool GetGrassDisplacement()
        {
            return ConVar.Grass.displacement;
        }

        internal static float GetGrassQuality()
        {
            return ConVar.Grass.quality;
        }

        /// <summary>
        /// Returns the separate quality01 member, which OptimizeSetting sets to 0 alongside
        /// Grass.quality.
        /// </summary>
        internal static float GetGrassQuality01()
        {
            return ConVar.Grass.quality01;
        }

        internal static float GetMeshQuality()
        {
            return ConVar.Mesh.quality;
        }
    }
}
