// Stand-in for the XNA Framework 3.1 GamerServices (Xbox LIVE sign-in, marketplace and avatars).
// The game is unpaid here: Guide.IsTrialMode stays true unless a test sets SimulateTrialMode false.
// The Guide prints "guide:" lines and sells nothing. Signed-in gamers come from the setting
// XNA_SIGNED_IN, a comma-separated list of pads 1-4, each optionally ":nopurchase" (a gamer without
// the purchase privilege), for example "1,2:nopurchase". Avatars are drawn as "avatar".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            StandIn.Print("guide", "sign-in " + paneCount + " " + onlineOnly);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            StandIn.Print("guide", "marketplace " + StandIn.Pad(player));
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public AvatarDescription Avatar { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(bool allowPurchase)
        {
            Avatar = AvatarDescription.CreateRandom();
            Privileges = new GamerPrivileges { AllowPurchaseContent = allowPurchase };
        }
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Null unless XNA_SIGNED_IN lists the pad.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                string pad = StandIn.Pad(index);
                foreach (string entry in (Environment.GetEnvironmentVariable("XNA_SIGNED_IN") ?? "").Split(','))
                {
                    string[] parts = entry.Trim().Split(':');
                    if (parts[0] == pad)
                        return new SignedInGamer(parts.Length < 2 || parts[1] != "nopurchase");
                }
                return null;
            }
        }
    }

    public class AvatarDescription
    {
        public bool IsValid { get { return true; } }

        public static AvatarDescription CreateRandom() { return new AvatarDescription(); }
    }

    public enum AvatarAnimationPreset { Stand0, Celebrate }

    public struct AvatarExpression { }

    public class AvatarAnimation
    {
        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }
        public AvatarExpression Expression { get { return new AvatarExpression(); } }
        public TimeSpan CurrentPosition { get; set; }

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            BoneTransforms = Enumerable.Repeat(Matrix.Identity, AvatarRenderer.BoneCount).ToList().AsReadOnly();
        }

        /// <summary>The stand-in has no preset clips: time moves on, the bones keep the rest pose.</summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition += elapsedAnimationTime;
        }
    }

    /// <summary>
    /// A skeleton of BoneCount bones, each parent before its children, loaded at once.
    /// </summary>
    public class AvatarRenderer : IDisposable
    {
        bool disposed;
        public const int BoneCount = 71;

        public ReadOnlyCollection<Matrix> BindPose { get; private set; }
        public ReadOnlyCollection<int> ParentBones { get; private set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public bool IsLoaded { get { return true; } }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 LightColor { get; set; }
        public Vector3 LightDirection { get; set; }

        public AvatarRenderer(AvatarDescription avatarDescription, bool useLoadingEffect)
        {
            ParentBones = Enumerable.Range(0, BoneCount).Select(i => i == 0 ? -1 : (i - 1) / 2).ToList().AsReadOnly();
            BindPose = Enumerable.Range(0, BoneCount).Select(i => Matrix.CreateTranslation(0, i == 0 ? 0 : 0.1f, 0)).ToList().AsReadOnly();
            World = View = Projection = Matrix.Identity;
            AmbientLightColor = LightColor = new Vector3(0.5f);
            LightDirection = Vector3.Down;
        }

        public void Dispose()
        {
            disposed = true;
        }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            if (disposed)
                throw new ObjectDisposedException("AvatarRenderer");
            if (bones.Count != BoneCount)
                throw new ArgumentException("bones must hold BoneCount transforms");
            StandIn.Drawn.Add("avatar");
        }
    }
}
