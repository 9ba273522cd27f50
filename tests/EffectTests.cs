/*
 * Checks how evolutions change creatures spawned through the respawn console command. The attack
 * family adds its damage type to a 10-slash hit, and the speed family raises speed and jump.
 * Stable stops stagger, and the hearty family raises health. On a client, effects hang under named
 * bones, and hearty adds a pulsing copy of the skinned mesh once frames run; on a dedicated
 * server, no effect is built but the stat changes still hold. The two helpers count what hangs
 * under a bone and pick out those copies.
 */
using System.Linq;
using RampantEvolution;
using UnityEngine;
using UnityHelpers;
using Xunit;

namespace RampantEvolution.Tests;

public class EffectTests : WorldTest
{
    /// <summary>
    /// A bone the creature lacks makes DeepFind give null, so this throws rather than counting
    /// zero.
    /// </summary>
    private static int Attached(GameObject go, string bone) => go.transform.DeepFind(bone).childCount;

    /// <summary>
    /// The copies are told apart from the body renderer only by their material's name.
    /// </summary>
    private static SkinnedMeshRenderer[] Ghosts(GameObject go) =>
        go.GetComponentsInChildren<SkinnedMeshRenderer>().Where(r => r.material.name == "Displacement").ToArray();

    [Theory]
    [InlineData("stout", 1, "blunt", "pierce", "slash")]
    [InlineData("smoldering", 2, "fire")]
    [InlineData("frosting", 2, "frost")]
    [InlineData("sparking", 2, "lightning")]
    [InlineData("festering", 2, "poison")]
    public void AttackFamilyAddsItsDamageToAHit(string evolution, int bonus, params string[] types)
    {
        HitData hit = Host.Hit(Respawn("respawn Skeleton e:" + evolution).GetComponent<Character>());
        foreach (string type in new[] { "blunt", "pierce", "slash", "fire", "frost", "lightning", "poison" })
        {
            // Host.Hit starts at 10 slash. With stout, slash is 11, blunt and pierce are 1, and
            // the rest 0; with smoldering, slash is 10, fire is 2 and the rest 0.
            float expected = (type == "slash" ? 10 : 0) + (types.Contains(type) ? bonus : 0);
            Assert.Equal(expected, (float)typeof(HitData.DamageTypes).GetField("m_" + type).GetValue(hit.m_damage));
        }
    }

    [Fact]
    public void SpeedFamilyRaisesSpeedAndJumpAndHalfTheSpeedWhenSwimming()
    {
        Character wolf = Respawn("respawn Wolf e:agile").GetComponent<Character>();
        float speed = 1;
        wolf.GetSEMan().ModifySpeed(1, ref speed);
        Vector3 jump = Vector3.up;
        wolf.GetSEMan().ModifyJump(Vector3.up, ref jump);
        Assert.Equal(1.5f, speed);
        Assert.Equal(1.5f, jump.y);

        // Swimming keeps half the bonus: 1 + 0.5 / 2 = 1.25.
        wolf.m_swimming = true;
        speed = 1;
        wolf.GetSEMan().ModifySpeed(1, ref speed);
        Assert.Equal(1.25f, speed);
    }

    [Fact]
    public void StableCreatureIsNotStaggered()
    {
        Character skeleton = Respawn("respawn Skeleton e:stable").GetComponent<Character>();
        Assert.False(skeleton.m_staggerWhenBlocked);
        Assert.Equal(0, skeleton.m_staggerDamageFactor);
        // A plain respawn keeps the flag, so the false above comes from the evolution.
        Assert.True(Respawn("respawn Skeleton").GetComponent<Character>().m_staggerWhenBlocked);
    }

    [Fact]
    public void HeartyFamilyRaisesHealthFromThePrefabs()
    {
        Character wolf = Respawn("respawn Wolf l:3 e:robust").GetComponent<Character>();
        // The wolf prefab has 80 health in GameContent. Current health equal to the raised maximum
        // shows the raise is not left as missing health.
        Assert.Equal(120, wolf.GetMaxHealth());
        Assert.Equal(120, wolf.GetHealth());
    }

    [Fact]
    public void OnAClientEffectsStandAtTheCreaturesBones()
    {
        // Each evolution builds its effect from the game's prefabs and the mod's bundle.
        foreach (SE_RAEvolution evolution in Plugin.AllEvolutions.Skip(1))
        {
            // Given alone by display name, each evolution shows up once, under its asset name.
            Assert.Equal(new[] { evolution.name }, Evolutions(Respawn("respawn Skeleton e:" + evolution.DisplayName)));
        }

        GameObject skeleton = Respawn("respawn Skeleton e:stout:nimble");
        // Hands and feet get one attachment each; the head and base get none.
        Assert.Equal(new[] { 1, 1, 1, 1, 0, 0 }, new[] { "LeftHand_Attach", "RightHand_Attach", "LeftFoot", "RightFoot", "Helmet_attach", "_skeleton_base" }.Select(b => Attached(skeleton, b)));
        // The attached copy must be active, unlike the prefabs under GameContent's inactive
        // holder.
        Assert.True(skeleton.transform.DeepFind("LeftHand_Attach").GetChild(0).gameObject.activeInHierarchy);
        GameObject wolf = Respawn("respawn Wolf e:nimble");
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { "L Hand", "R Hand", "L Foot", "R Foot", "Spine2" }.Select(b => Attached(wolf, b)));
        // Without the feet it asks for first, the effect falls back to the body.
        GameObject deathsquito = Respawn("respawn Deathsquito e:nimble");
        Assert.Equal(new[] { 1, 0 }, new[] { "Bone.005", "Head" }.Select(b => Attached(deathsquito, b)));
    }

    [Fact]
    public void OnAClientHeartyPulsesACopyOfTheSkinnedMesh()
    {
        GameObject wolf = Respawn("respawn Wolf e:hearty");
        GameObject skeleton = Respawn("respawn Skeleton e:hearty");
        // Right after the respawn there is no copy yet; it appears only once a frame runs.
        Assert.Empty(Ghosts(wolf));
        float[] displacements = Enumerable.Range(0, 20).Select(_ =>
        {
            // Twenty frames of 0.25 s, five seconds in all, over which the displacement must
            // change.
            MonoBehaviour.RunFrame(0.25f);
            return Ghosts(wolf).Single().material.GetFloat("_Displacement");
        }).ToArray();
        Assert.True(displacements.Distinct().Count() > 1);
        // The body plus exactly one copy, so twenty frames do not keep adding copies.
        Assert.Equal(2, wolf.GetComponentsInChildren<SkinnedMeshRenderer>().Length);
        // A Humanoid runs Character's Update as well.
        Assert.Single(Ghosts(skeleton));
    }

    [Fact]
    public void OnADedicatedServerNoEffectIsBuilt()
    {
        // ZNet.instance is shared, so the finally puts the client back for the tests that follow.
        ZNet.instance.m_isDedicated = true;
        try
        {
            GameObject skeleton = Respawn("respawn Skeleton e:stout:nimble:hearty");
            MonoBehaviour.RunFrame(0.25f);
            Assert.Equal(3, Evolutions(skeleton).Length);
            // Each evolution is still tied to the skeleton's Character even though no effect is
            // built.
            Assert.All(skeleton.GetComponent<RAComponent>().Evolutions, e => Assert.Same(skeleton.GetComponent<Character>(), e.m_character));
            Assert.All(new[] { "LeftHand_Attach", "RightHand_Attach", "LeftFoot", "RightFoot" }, b => Assert.Equal(0, Attached(skeleton, b)));
            Assert.Empty(Ghosts(skeleton));
            // The prefab has 40 health, so 50 shows that the health change holds on a server.
            Assert.Equal(50, skeleton.GetComponent<Character>().GetMaxHealth());
            float speed = 1;
            skeleton.GetComponent<Character>().GetSEMan().ModifySpeed(1, ref speed);
            // Speed still changes on a server, as on a client.
            Assert.Equal(1.25f, speed);
        }
        finally
        {
            ZNet.instance.m_isDedicated = false;
        }
    }
}
