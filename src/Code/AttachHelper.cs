/*
 * Holds, for each character key, the skeleton transform names to use for each body region, and
 * picks the names for a requested region. The static constructor builds one dictionary keyed by
 * character name. Each value holds a per-region map from EAttachLocation to a list of transform
 * names. The dictionary is assigned to PrefabAttachLocationMap only after every entry is built.
 * GetAttachPoints reads that table: it tries the caller's regions in order, then one fallback
 * region, and returns a fresh copy of the first list it finds, or an empty list when nothing
 * matches.
 */
using System.Collections.Generic;

namespace RampantEvolution
{
    /// <summary>
    /// Static holder with no instance state. All callers share the single table built once by the
    /// static constructor, and nothing in this class writes to the table afterwards.
    /// </summary>
    public static class AttachHelper
    {
        /// <summary>
        /// The runtime runs this once, before the first use of a static member such as
        /// GetAttachPoints, and does not let other threads use the type until it finishes, so every
        /// caller sees the finished table. An exception thrown here would leave the type unusable
        /// for the rest of the process, which is why the entries are plain literals with no lookups
        /// or parsing.
        /// </summary>
        static AttachHelper()
        {
            // The table is built in a local and assigned to the field only at the end, so
            // PrefabAttachLocationMap is never seen half filled. The dictionary uses the default
            // string comparer, which is ordinal and case-sensitive, so a caller's character name
            // must match a key here exactly, including the leading dollar sign and underscores.
            var map = new Dictionary<string, AttachmentLocations>();
            // Each entry repeats its key as the AttachmentLocations constructor argument, and the
            // object initializer sets BoneMap after the constructor returns. Keys are assigned
            // through the indexer, so a repeated key would silently replace the earlier entry
            // instead of throwing as Add would. In this entry Feet lists four names, both feet and
            // both hands, so anything placed on Feet lands on all four limbs.
            map["$enemy_abomination"] = new AttachmentLocations("$enemy_abomination")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "Armature.001" },
                    [EAttachLocation.Feet] = new List<string> { "l.foot", "r.foot", "l.hand", "r.hand" }
                }
            };
            // Same layout as the "$enemy_seeker" entry further down, but each entry builds its own
            // list objects, so editing one entry never changes the other.
            map["$enemy_babyseeker"] = new AttachmentLocations("$enemy_babyseeker")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "abdomen" },
                    [EAttachLocation.Feet] = new List<string> { "l.backlegCTRL", "r.backlegCTRL", "l.frontarmCTRL", "r.frontarmCTRL" }
                }
            };
            // There is no Feet key here, so a call whose priority list and fallback are both Feet
            // returns an empty list. The Hands list repeats the names from LeftHand and RightHand,
            // with left first.
            map["$enemy_bat"] = new AttachmentLocations("$enemy_bat")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "L.Hand" },
                    [EAttachLocation.RightHand] = new List<string> { "R.Hand" },
                    [EAttachLocation.Hands] = new List<string> { "L.Hand", "R.Hand" },
                    [EAttachLocation.Body] = new List<string> { "Hip" }
                }
            };
            // This entry and the two after it hold identical maps in separate objects. Head uses
            // an end bone name, while Feet uses the root-level "Bone".
            map["$enemy_blob"] = new AttachmentLocations("$enemy_blob")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Bone.002_end" },
                    [EAttachLocation.Body] = new List<string> { "blob" },
                    [EAttachLocation.Feet] = new List<string> { "Bone" }
                }
            };
            // Identical to "$enemy_blob" above. Change both if the blob rigs are meant to stay in
            // step.
            map["$enemy_blobelite"] = new AttachmentLocations("$enemy_blobelite")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Bone.002_end" },
                    [EAttachLocation.Body] = new List<string> { "blob" },
                    [EAttachLocation.Feet] = new List<string> { "Bone" }
                }
            };
            map["$enemy_blobtar"] = new AttachmentLocations("$enemy_blobtar")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Bone.002_end" },
                    [EAttachLocation.Body] = new List<string> { "blob" },
                    [EAttachLocation.Feet] = new List<string> { "Bone" }
                }
            };
            // This entry shows the eye pattern used by several characters: Eyes is the union of
            // the LeftEye and RightEye lists, left first. Feet again mixes hind toes and front
            // fingers to give four points.
            map["$enemy_boar"] = new AttachmentLocations("$enemy_boar")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Eye L" },
                    [EAttachLocation.RightEye] = new List<string> { "Eye R" },
                    [EAttachLocation.Eyes] = new List<string> { "Eye L", "Eye R" },
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L Toe0", "R Toe0", "L Finger0", "R Finger0" }
                }
            };
            // Same bone names as "$enemy_boar" and "$enemy_deer", stored as separate lists.
            map["$enemy_boarpiggy"] = new AttachmentLocations("$enemy_boarpiggy")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Eye L" },
                    [EAttachLocation.RightEye] = new List<string> { "Eye R" },
                    [EAttachLocation.Eyes] = new List<string> { "Eye L", "Eye R" },
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L Toe0", "R Toe0", "L Finger0", "R Finger0" }
                }
            };
            // Body maps to "Visual", which several later entries also use as their Body name.
            // There are no Face, hands or Feet keys.
            map["$enemy_bonemass"] = new AttachmentLocations("$enemy_bonemass")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "LeftEye" },
                    [EAttachLocation.RightEye] = new List<string> { "RightEye" },
                    [EAttachLocation.Eyes] = new List<string> { "LeftEye", "RightEye" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "Visual" }
                }
            };
            // Only Head, Body and two Feet names. Requests for eyes, face or hands succeed only
            // through the fallback argument.
            map["$enemy_chicken"] = new AttachmentLocations("$enemy_chicken")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "spine2" },
                    [EAttachLocation.Feet] = new List<string> { "l.foot", "r.foot" }
                }
            };
            // Only Head and Body exist here. Any other region must be caught by the fallback
            // argument, or the call yields an empty list.
            map["$enemy_deathsquito"] = new AttachmentLocations("$enemy_deathsquito")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Bone.005" }
                }
            };
            // Identical in content to the boar entries. A caller asking for Eyes gets two names
            // and must handle more than one attach point.
            map["$enemy_deer"] = new AttachmentLocations("$enemy_deer")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Eye L" },
                    [EAttachLocation.RightEye] = new List<string> { "Eye R" },
                    [EAttachLocation.Eyes] = new List<string> { "Eye L", "Eye R" },
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L Toe0", "R Toe0", "L Finger0", "R Finger0" }
                }
            };
            // Feet has two names here, while many four-legged entries list four.
            map["$enemy_dragon"] = new AttachmentLocations("$enemy_dragon")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine" },
                    [EAttachLocation.Feet] = new List<string> { "LeftToeBase", "RightToeBase" }
                }
            };
            // Face points at an end bone ("Jaw_end") rather than the jaw itself. The same name
            // appears for "$enemy_leech" and "$enemy_neck".
            map["$enemy_drake"] = new AttachmentLocations("$enemy_drake")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw_end" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" }
                }
            };
            // All three hand regions are present, and Hands is exactly LeftHand followed by
            // RightHand.
            map["$enemy_draugr"] = new AttachmentLocations("$enemy_draugr")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "HelmetAttach" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftAttach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightAttach" },
                    [EAttachLocation.Hands] = new List<string> { "LeftAttach", "RightAttach" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Unlike the entry above, this one has no LeftHand key, and its Hands list holds only
            // "RightAttach". Example: GetAttachPoints("$enemy_draugrelite", EAttachLocation.Body,
            // EAttachLocation.LeftHand, EAttachLocation.Hands) misses LeftHand, finds Hands, and
            // returns the one-item list ["RightAttach"]. Body is never consulted.
            map["$enemy_draugrelite"] = new AttachmentLocations("$enemy_draugrelite")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "HelmetAttach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightAttach" },
                    [EAttachLocation.Hands] = new List<string> { "RightAttach" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // The hand regions use the middle-finger bones. This entry and the next are identical.
            map["$enemy_dvergr"] = new AttachmentLocations("$enemy_dvergr")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "hat1" },
                    [EAttachLocation.LeftHand] = new List<string> { "l.middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r.middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l.middle1", "r.middle1" },
                    [EAttachLocation.Body] = new List<string> { "spine2" },
                    [EAttachLocation.Feet] = new List<string> { "l.foot", "r.foot" }
                }
            };
            map["$enemy_dvergr_mage"] = new AttachmentLocations("$enemy_dvergr_mage")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "hat1" },
                    [EAttachLocation.LeftHand] = new List<string> { "l.middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r.middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l.middle1", "r.middle1" },
                    [EAttachLocation.Body] = new List<string> { "spine2" },
                    [EAttachLocation.Feet] = new List<string> { "l.foot", "r.foot" }
                }
            };
            // There is no Body key. Example: GetAttachPoints("$enemy_eikthyr",
            // EAttachLocation.Body, EAttachLocation.Body) misses Body in both the priority list
            // and the fallback, so it returns an empty list, and callers must cope with zero
            // names.
            map["$enemy_eikthyr"] = new AttachmentLocations("$enemy_eikthyr")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "L_Eye" },
                    [EAttachLocation.RightEye] = new List<string> { "R_Eye" },
                    [EAttachLocation.Eyes] = new List<string> { "L_Eye", "R_Eye" },
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Feet] = new List<string> { "L_Foot", "R_Foot", "L_Hand", "R_Hand" }
                }
            };
            // This entry and "$enemy_fenringcultist" share every name, and neither has a Body key.
            map["$enemy_fenring"] = new AttachmentLocations("$enemy_fenring")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHandMiddle1" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHandMiddle1" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHandMiddle1", "RightHandMiddle1" },
                    [EAttachLocation.Feet] = new List<string> { "LeftToeBase", "RightToeBase" }
                }
            };
            map["$enemy_fenringcultist"] = new AttachmentLocations("$enemy_fenringcultist")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHandMiddle1" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHandMiddle1" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHandMiddle1", "RightHandMiddle1" },
                    [EAttachLocation.Feet] = new List<string> { "LeftToeBase", "RightToeBase" }
                }
            };
            // Eyes and Head both name "head", so an eye request resolves to the same transform as
            // a head request. There are no LeftEye or RightEye keys, so those regions fall through
            // to the next priority or the fallback.
            map["$enemy_gdking"] = new AttachmentLocations("$enemy_gdking")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Eyes] = new List<string> { "head" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle1" },
                    [EAttachLocation.Body] = new List<string> { "r_hip" }
                }
            };
            // Head uses "Forehead"; only Head and Body exist.
            map["$enemy_gjall"] = new AttachmentLocations("$enemy_gjall")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Forehead" },
                    [EAttachLocation.Body] = new List<string> { "Hip" }
                }
            };
            // Hand regions use dedicated attach transforms rather than finger bones. Feet names
            // use underscores.
            map["$enemy_goblin"] = new AttachmentLocations("$enemy_goblin")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHand_Attach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHand_Attach" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHand_Attach", "RightHand_Attach" },
                    [EAttachLocation.Body] = new List<string> { "spine2" },
                    [EAttachLocation.Feet] = new List<string> { "l_foot", "r_foot" }
                }
            };
            // Left and right are marked by suffixes (".l", ".r") here, unlike the prefixes used
            // elsewhere, so names cannot be derived from one pattern and must be listed per
            // character.
            map["$enemy_goblinbrute"] = new AttachmentLocations("$enemy_goblinbrute")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "Weapon.l" },
                    [EAttachLocation.RightHand] = new List<string> { "Weapon.r" },
                    [EAttachLocation.Hands] = new List<string> { "Weapon.l", "Weapon.r" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "foot.l", "foot.r" }
                }
            };
            map["$enemy_goblinshaman"] = new AttachmentLocations("$enemy_goblinshaman")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "L_Hand" },
                    [EAttachLocation.RightHand] = new List<string> { "R_Hand" },
                    [EAttachLocation.Hands] = new List<string> { "L_Hand", "R_Hand" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L.Foot", "R.Foot" }
                }
            };
            // Eye names contain spaces and parentheses. These strings are returned exactly as
            // written, and resolving them to objects is up to the caller. LeftEye maps to the
            // "(1)" name, so Eyes lists that one first.
            map["$enemy_goblinking"] = new AttachmentLocations("$enemy_goblinking")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Particle System (1)" },
                    [EAttachLocation.RightEye] = new List<string> { "Particle System" },
                    [EAttachLocation.Eyes] = new List<string> { "Particle System (1)", "Particle System" },
                    [EAttachLocation.Head] = new List<string> { "head_collider" },
                    [EAttachLocation.LeftHand] = new List<string> { "L.Middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "R.Middle1" },
                    [EAttachLocation.Hands] = new List<string> { "L.Middle1", "R.Middle1" },
                    [EAttachLocation.Body] = new List<string> { "Spine1" }
                }
            };
            // This entry has a key for all ten EAttachLocation values, so any call with at least
            // one priority region returns from the first loop pass. The two brother entries below
            // share the layout.
            map["$enemy_greydwarf"] = new AttachmentLocations("$enemy_greydwarf")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Plane.001" },
                    [EAttachLocation.RightEye] = new List<string> { "Plane" },
                    [EAttachLocation.Eyes] = new List<string> { "Plane.001", "Plane" },
                    [EAttachLocation.Face] = new List<string> { "head_end" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle1" },
                    [EAttachLocation.Body] = new List<string> { "spine1" },
                    [EAttachLocation.Feet] = new List<string> { "l_foot", "r_foot" }
                }
            };
            // Differs from its siblings only on the right hand: RightHand is "r_middle2_end", and
            // Hands carries that same name in second place.
            map["$enemy_greydwarfbrute"] = new AttachmentLocations("$enemy_greydwarfbrute")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Plane.001" },
                    [EAttachLocation.RightEye] = new List<string> { "Plane" },
                    [EAttachLocation.Eyes] = new List<string> { "Plane.001", "Plane" },
                    [EAttachLocation.Face] = new List<string> { "head_end" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle2_end" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle2_end" },
                    [EAttachLocation.Body] = new List<string> { "spine1" },
                    [EAttachLocation.Feet] = new List<string> { "l_foot", "r_foot" }
                }
            };
            // Identical to "$enemy_greydwarf".
            map["$enemy_greydwarfshaman"] = new AttachmentLocations("$enemy_greydwarfshaman")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Plane.001" },
                    [EAttachLocation.RightEye] = new List<string> { "Plane" },
                    [EAttachLocation.Eyes] = new List<string> { "Plane.001", "Plane" },
                    [EAttachLocation.Face] = new List<string> { "head_end" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle1" },
                    [EAttachLocation.Body] = new List<string> { "spine1" },
                    [EAttachLocation.Feet] = new List<string> { "l_foot", "r_foot" }
                }
            };
            // Identical to "$enemy_greydwarf"; the lists are still separate objects.
            map["$enemy_greyling"] = new AttachmentLocations("$enemy_greyling")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "Plane.001" },
                    [EAttachLocation.RightEye] = new List<string> { "Plane" },
                    [EAttachLocation.Eyes] = new List<string> { "Plane.001", "Plane" },
                    [EAttachLocation.Face] = new List<string> { "head_end" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle1" },
                    [EAttachLocation.Body] = new List<string> { "spine1" },
                    [EAttachLocation.Feet] = new List<string> { "l_foot", "r_foot" }
                }
            };
            // Feet lists back toes first, then front feet, four names in all.
            map["$enemy_hare"] = new AttachmentLocations("$enemy_hare")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine1" },
                    [EAttachLocation.Feet] = new List<string> { "BackToe.l", "BackToe.r", "FrontFoot.l", "FrontFoot.r" }
                }
            };
            // Same names as "$enemy_chicken".
            map["$enemy_hen"] = new AttachmentLocations("$enemy_hen")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "spine2" },
                    [EAttachLocation.Feet] = new List<string> { "l.foot", "r.foot" }
                }
            };
            // Same layout as "$enemy_bonemass": eye pair, Head and a "Visual" body.
            map["$enemy_hive"] = new AttachmentLocations("$enemy_hive")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "LeftEye" },
                    [EAttachLocation.RightEye] = new List<string> { "RightEye" },
                    [EAttachLocation.Eyes] = new List<string> { "LeftEye", "RightEye" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "Visual" }
                }
            };
            // Three regions only, matching the "$enemy_drake" names.
            map["$enemy_leech"] = new AttachmentLocations("$enemy_leech")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw_end" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" }
                }
            };
            // Face maps to a single left-lip bone, and Feet lists front feet before back feet.
            map["$enemy_lox"] = new AttachmentLocations("$enemy_lox")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Lip.l" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "Frontfoot.l", "Frontfoot.r", "Backfoot.l", "Backfoot.r" }
                }
            };
            // Same names as "$enemy_lox".
            map["$enemy_loxcalf"] = new AttachmentLocations("$enemy_loxcalf")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Lip.l" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "Frontfoot.l", "Frontfoot.r", "Backfoot.l", "Backfoot.r" }
                }
            };
            // Only Body exists. Every request for this character returns ["Visual"] when Body is
            // in the priority list or is the fallback, and otherwise an empty list.
            map["$enemy_mistile"] = new AttachmentLocations("$enemy_mistile")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Body] = new List<string> { "Visual" },
                }
            };
            // Face uses "Jaw_end", and the hands and feet follow the humanoid naming seen for
            // "$enemy_fenring".
            map["$enemy_neck"] = new AttachmentLocations("$enemy_neck")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Jaw_end" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHandMiddle1" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHandMiddle1" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHandMiddle1", "RightHandMiddle1" },
                    [EAttachLocation.Body] = new List<string> { "Spine1" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Same as "$enemy_babyseeker" above.
            map["$enemy_seeker"] = new AttachmentLocations("$enemy_seeker")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "abdomen" },
                    [EAttachLocation.Feet] = new List<string> { "l.backlegCTRL", "r.backlegCTRL", "l.frontarmCTRL", "r.frontarmCTRL" }
                }
            };
            // Face lists two names, so a Face request returns both mandibles as separate points.
            map["$enemy_seekerbrute"] = new AttachmentLocations("$enemy_seekerbrute")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "l.bigmandible", "r.bigmandible" },
                    [EAttachLocation.Head] = new List<string> { "head" },
                    [EAttachLocation.Body] = new List<string> { "hip" },
                    [EAttachLocation.Feet] = new List<string> { "l.backfoot", "r.backfoot", "l.frontfoot", "r.frontfoot" }
                }
            };
            // Hands holds four names and there are no LeftHand or RightHand keys. Head maps to
            // "jaw" and Face to "flow", both returned verbatim.
            map["$enemy_seekerqueen"] = new AttachmentLocations("$enemy_seekerqueen")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "flow" },
                    [EAttachLocation.Head] = new List<string> { "jaw" },
                    [EAttachLocation.Hands] = new List<string> { "l-overclaw", "r-overclaw", "l-underclaw", "r-underclaw" },
                    [EAttachLocation.Body] = new List<string> { "Visual" }
                }
            };
            // Body uses the armature root name; only Head and Body are present.
            map["$enemy_serpent"] = new AttachmentLocations("$enemy_serpent")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Armature" }
                }
            };
            // Covers every region except Face, as do the two skeleton entries that follow with
            // identical names. A Face request with a later priority or a fallback moves on to that
            // region.
            map["$enemy_skeleton"] = new AttachmentLocations("$enemy_skeleton")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "eye_l" },
                    [EAttachLocation.RightEye] = new List<string> { "eye_r" },
                    [EAttachLocation.Eyes] = new List<string> { "eye_l", "eye_r" },
                    [EAttachLocation.Head] = new List<string> { "Helmet_attach" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHand_Attach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHand_Attach" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHand_Attach", "RightHand_Attach" },
                    [EAttachLocation.Body] = new List<string> { "_skeleton_base" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Identical to "$enemy_skeleton".
            map["$enemy_skeleton_summoned"] = new AttachmentLocations("$enemy_skeleton_summoned")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "eye_l" },
                    [EAttachLocation.RightEye] = new List<string> { "eye_r" },
                    [EAttachLocation.Eyes] = new List<string> { "eye_l", "eye_r" },
                    [EAttachLocation.Head] = new List<string> { "Helmet_attach" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHand_Attach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHand_Attach" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHand_Attach", "RightHand_Attach" },
                    [EAttachLocation.Body] = new List<string> { "_skeleton_base" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Identical to "$enemy_skeleton".
            map["$enemy_skeletonpoison"] = new AttachmentLocations("$enemy_skeletonpoison")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "eye_l" },
                    [EAttachLocation.RightEye] = new List<string> { "eye_r" },
                    [EAttachLocation.Eyes] = new List<string> { "eye_l", "eye_r" },
                    [EAttachLocation.Head] = new List<string> { "Helmet_attach" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHand_Attach" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHand_Attach" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHand_Attach", "RightHand_Attach" },
                    [EAttachLocation.Body] = new List<string> { "_skeleton_base" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Hand regions use wrist bones, and Body uses "Spine0".
            map["$enemy_stonegolem"] = new AttachmentLocations("$enemy_stonegolem")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "Wrist.l" },
                    [EAttachLocation.RightHand] = new List<string> { "Wrist.r" },
                    [EAttachLocation.Hands] = new List<string> { "Wrist.l", "Wrist.r" },
                    [EAttachLocation.Body] = new List<string> { "Spine0" },
                    [EAttachLocation.Feet] = new List<string> { "Foot.l", "Foot.r" }
                }
            };
            // Names carry a colon-separated prefix and are stored and returned verbatim, colon
            // included.
            map["$enemy_surtling"] = new AttachmentLocations("$enemy_surtling")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "mixamorig:Head" },
                    [EAttachLocation.LeftHand] = new List<string> { "mixamorig:LeftHand" },
                    [EAttachLocation.RightHand] = new List<string> { "mixamorig:RightHand" },
                    [EAttachLocation.Hands] = new List<string> { "mixamorig:LeftHand", "mixamorig:RightHand" },
                    [EAttachLocation.Body] = new List<string> { "mixamorig:Spine1" },
                    [EAttachLocation.Feet] = new List<string> { "mixamorig:LeftFoot", "mixamorig:RightFoot" }
                }
            };
            // This key has no "$enemy_" prefix, unlike every other key, so only a caller passing
            // exactly "Root" reaches it. Hands and Feet each have a single name.
            map["Root"] = new AttachmentLocations("Root")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Bone5" },
                    [EAttachLocation.Hands] = new List<string> { "Bone7" },
                    [EAttachLocation.Body] = new List<string> { "Bone4" },
                    [EAttachLocation.Feet] = new List<string> { "Armature" }
                }
            };
            // Eyes has two names but there is no Head, LeftEye or RightEye key.
            map["$enemy_thehive"] = new AttachmentLocations("$enemy_thehive")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Eyes] = new List<string> { "EYE", "EYE (1)" },
                    [EAttachLocation.Body] = new List<string> { "Visual" }
                }
            };
            // Feet maps to "Armature", the same name "$enemy_serpent" uses for Body.
            map["$enemy_tick"] = new AttachmentLocations("$enemy_tick")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Visual" },
                    [EAttachLocation.Feet] = new List<string> { "Armature" }
                }
            };

            // Keys appear in a different order from other entries, which has no effect because
            // lookups go by key. There is no Face key.
            map["$enemy_troll"] = new AttachmentLocations("$enemy_troll")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.LeftEye] = new List<string> { "LeftEye" },
                    [EAttachLocation.RightEye] = new List<string> { "RightEye" },
                    [EAttachLocation.Eyes] = new List<string> { "LeftEye", "RightEye" },
                    [EAttachLocation.LeftHand] = new List<string> { "LeftHand" },
                    [EAttachLocation.RightHand] = new List<string> { "RightHand" },
                    [EAttachLocation.Hands] = new List<string> { "LeftHand", "RightHand" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Visual" },
                    [EAttachLocation.Feet] = new List<string> { "LeftFoot", "RightFoot" }
                }
            };
            // Head maps to "Jaw" and there is no Face key, so a Face-then-Head priority list
            // returns ["Jaw"] through Head.
            map["$enemy_ulv"] = new AttachmentLocations("$enemy_ulv")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "Jaw" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "LeftToeBase", "RightToeBase", "LeftHand", "RightHand" }
                }
            };
            // Face maps to "Tongue". Feet lists the front limbs before the hind ones.
            map["$enemy_wolf"] = new AttachmentLocations("$enemy_wolf")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Tongue" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L Hand", "R Hand", "L Foot", "R Foot" }
                }
            };
            // Same names as "$enemy_wolf".
            map["$enemy_wolfcub"] = new AttachmentLocations("$enemy_wolfcub")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Face] = new List<string> { "Tongue" },
                    [EAttachLocation.Head] = new List<string> { "Head" },
                    [EAttachLocation.Body] = new List<string> { "Spine2" },
                    [EAttachLocation.Feet] = new List<string> { "L Hand", "R Hand", "L Foot", "R Foot" }
                }
            };
            // The Body name contains a space before the underscore, and it must stay that way if
            // it is to match exactly. Head uses an end bone.
            map["$enemy_wraith"] = new AttachmentLocations("$enemy_wraith")
            {
                BoneMap = new Dictionary<EAttachLocation, List<string>>
                {
                    [EAttachLocation.Head] = new List<string> { "head_end" },
                    [EAttachLocation.LeftHand] = new List<string> { "l_middle1" },
                    [EAttachLocation.RightHand] = new List<string> { "r_middle1" },
                    [EAttachLocation.Hands] = new List<string> { "l_middle1", "r_middle1" },
                    [EAttachLocation.Body] = new List<string> { "evil_smoke _local" },
                }
            };

            // This is the only assignment to the field. Without it the field would stay null, and
            // the first GetAttachPoints call would throw a NullReferenceException.
            PrefabAttachLocationMap = map;
        }

        /// <summary>
        /// Returns transform names for charName by trying each region in priorityList in the given
        /// order, then fallback. The result is always a new list that the caller may modify, and it
        /// is empty, never null, when the character is unknown or none of the regions exist.
        /// Example: GetAttachPoints("$enemy_blob", EAttachLocation.Body, EAttachLocation.Hands)
        /// misses Hands, because blob entries have no hand keys, then tries the fallback Body and
        /// returns ["blob"].
        /// </summary>
        public static List<string> GetAttachPoints(string charName, EAttachLocation fallback,
            params EAttachLocation[] priorityList)
        {
            // A null charName makes Dictionary.TryGetValue throw ArgumentNullException. A non-null
            // name with no entry skips straight to the empty result.
            if (PrefabAttachLocationMap.TryGetValue(charName, out var charAttachmentLocations))
            {
                // The caller's order decides the result: the first region present wins and later
                // ones are ignored. With no extra arguments, params yields an empty array, the
                // loop does nothing and only fallback is tried. Passing an explicit null array
                // makes this foreach throw.
                foreach (var attachLocation in priorityList)
                {
                    // The list is copied so that callers can add or remove names without altering
                    // the table that every later call shares.
                    if (charAttachmentLocations.BoneMap.TryGetValue(attachLocation,
                        out List<string> boneNames))
                        return new List<string>(boneNames);
                }

                // The fallback is reached only after every priority region misses. If fallback
                // also appears in priorityList it has already been tried, and this second lookup
                // simply misses again.
                if (charAttachmentLocations.BoneMap.TryGetValue(fallback,
                    out List<string> boneNames2))
                    return new List<string>(boneNames2);
            }

            // The same empty result covers both an unknown character and a known character with no
            // matching region, so callers cannot tell the two apart from the return value.
            return new List<string>();
        }

        /// <summary>
        /// Assigned only by the static constructor and private, so GetAttachPoints is the only
        /// reader.
        /// </summary>
        private static Dictionary<string, AttachmentLocations> PrefabAttachLocationMap;

        /// <summary>
        /// Body regions a caller can ask for. The numeric values run from 0 to 9 in declaration
        /// order, but that order plays no part in lookup, because priority comes solely from the
        /// caller's argument order.
        /// </summary>
        public enum EAttachLocation
        {
            /// <summary>
            /// Single left eye. Present only where an entry separates the two eyes.
            /// </summary>
            LeftEye,
            RightEye,
            /// <summary>
            /// In most entries that have it, this is the union of LeftEye and RightEye, but
            /// "$enemy_gdking" maps it to the head bone and "$enemy_thehive" has it without the
            /// single-eye keys.
            /// </summary>
            Eyes,
            /// <summary>
            /// "$enemy_seekerbrute" maps this to two names and "$enemy_seekerqueen" to "flow"; many
            /// entries leave it out.
            /// </summary>
            Face,
            Head,
            LeftHand,
            RightHand,
            /// <summary>
            /// Usually LeftHand followed by RightHand, but "$enemy_draugrelite" lists one name and
            /// "$enemy_seekerqueen" four.
            /// </summary>
            Hands,
            /// <summary>
            /// The most widely present region: every entry except "$enemy_eikthyr",
            /// "$enemy_fenring" and "$enemy_fenringcultist" defines it, which makes it a common
            /// fallback.
            /// </summary>
            Body,
            /// <summary>
            /// For four-legged entries this list often includes the front limbs as well, so it can
            /// return up to four names.
            /// </summary>
            Feet
        }

        /// <summary>
        /// Per-character record holding the region-to-names map. Instances live only inside the
        /// private table, so callers see copied lists, not these objects.
        /// </summary>
        public class AttachmentLocations
        {
            /// <summary>
            /// Repeats the dictionary key. GetAttachPoints never reads it.
            /// </summary>
            public readonly string CharName;
            /// <summary>
            /// Public and mutable, and left null unless an object initializer sets it;
            /// GetAttachPoints would throw on a character whose BoneMap is null. Every entry built
            /// above sets it.
            /// </summary>
            public Dictionary<EAttachLocation, List<string>> BoneMap;

            /// <summary>
            /// Stores only the name; BoneMap must be supplied separately.
            /// </summary>
            public AttachmentLocations(string charName) { CharName = charName; }
        }
    }
}
