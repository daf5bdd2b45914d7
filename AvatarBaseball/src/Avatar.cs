/*
 * Wraps a game avatar (renderer, description, a standing animation and an array of custom
 * animation players) with a position, a rotation in degrees and a state, and draws it each frame
 * with a flat ground shadow and, while batting, a bat model. Callers set the state through
 * EspecificarEstadoAvatar, advance the matching player with ActualizarAnimacion, then call
 * Dibujar; the state decides which bone transforms are advanced and drawn. Custom player 0 is used
 * for moving, 1 for batting and 2 for passing. During Dibujar, BonesToWorldSpace refreshes
 * bonesWorldSpace, and DrawBaseballBat then reads the right hand tip from it, so the bat follows
 * the hand.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework.Graphics;
namespace AvatarBaseball
{
    public class Avatar
    {
        Microsoft.Xna.Framework.GamerServices.AvatarDescription avatarDescription;
        public Microsoft.Xna.Framework.GamerServices.AvatarRenderer avatarRenderer;
        public Microsoft.Xna.Framework.GamerServices.AvatarAnimation avatarAnimation;
        /// <summary>
        /// The array passed to the constructor is kept by reference and indices 0, 1 and 2 are
        /// read, so it must hold at least three players.
        /// </summary>
        CustomAvatarAnimationPlayer[] customAnimations;

        //Bate
        Model bate;

        /// <summary>
        /// Compared with Partido.ColorEquipoAzul in DrawBaseballBat to pick the bat's emissive
        /// tint.
        /// </summary>
        Color color;

        /// <summary>
        /// Indica la posición actual del avatar
        /// </summary>
        Vector3 posicion;
        /// <summary>
        /// Indica la rotacion actual del avatar
        /// </summary>
        float rotacion;

        /// <summary>
        /// Holds one world matrix per avatar bone, refreshed in Dibujar; the bat is attached to
        /// entry Bone.HandTipRight.
        /// </summary>
        public List<Matrix> bonesWorldSpace;

        public Vector3 Posicion
        {
            set { posicion = value; }
            get { return posicion; }
        }
        public float Rotacion
        {
            set { rotacion = value; }
            get { return rotacion; }
        }

        EstadoAvatar estadoAvatar;

        public enum EstadoAvatar
        {
            Moverse,
            Batear,
            Quieto,
            Pasar
        }

        /// <summary>
        /// Entering Batear always rewinds the swing and sets bateado, so the swing holds at its
        /// first frame until Batear() is called. The pass animation is rewound only on a transition
        /// into Pasar, so repeated Pasar calls do not restart it; the Pasar flag is cleared at that
        /// moment.
        /// </summary>
        public void EspecificarEstadoAvatar(EstadoAvatar estado)
        {
            //Resetea las animaciones a estado inicial
            if (estado == EstadoAvatar.Batear)
            {
                customAnimations[1].CurrentPosition = TimeSpan.Zero;
                bateado = true;
            }
            if (estado == EstadoAvatar.Pasar && estadoAvatar != EstadoAvatar.Pasar)
            {
                customAnimations[2].CurrentPosition = TimeSpan.Zero;
                Pasar = false;
            }
            estadoAvatar = estado;
        }
        bool bateado;

        /// <summary>
        /// Clearing bateado lets ActualizarAnimacion advance the swing; call this after
        /// EspecificarEstadoAvatar(Batear), because that call sets bateado back to true.
        /// </summary>
        public void Batear()
        {
            bateado = false;
        }

        /// <summary>
        /// Set true by ActualizarAnimacion once the pass animation is within 400 ms of its end;
        /// reset when a new pass starts.
        /// </summary>
        public bool Pasar;
        /// <summary>
        /// The avatar is replaced only when a gamer is signed in at that index and their
        /// description is valid; otherwise the current avatar stays. The old renderer is disposed
        /// before the new one is created.
        /// </summary>
        public void ConvertirEnAvatarJugador(PlayerIndex indiceJugador)
        {
            SignedInGamer jugador = Gamer.SignedInGamers[indiceJugador];
            if (jugador != null)
            {
                avatarDescription = jugador.Avatar;

                if (avatarDescription.IsValid)
                {
                    avatarRenderer.Dispose();
                    avatarRenderer = new AvatarRenderer(avatarDescription, true);
                    avatarAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);
                }
            }
        }
        public void ConvertirEnAvatarRandom()
        {
            avatarDescription = AvatarDescription.CreateRandom();
            avatarRenderer.Dispose();
            avatarRenderer = new AvatarRenderer(avatarDescription, true);
            avatarAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);
        }
        /// <summary>
        /// The avatar starts in Quieto with bateado true, so no swing plays until Batear() is
        /// called.
        /// </summary>
        public Avatar(Color _color, Vector3 _posicion, CustomAvatarAnimationPlayer[] animaciones,Model baseballBat)
        {


            posicion = _posicion;
            rotacion = 0f;
            estadoAvatar = EstadoAvatar.Quieto;
            bateado = true;
            customAnimations = animaciones;
            bate = baseballBat;

            color = _color;
            bonesWorldSpace = new List<Matrix>(AvatarRenderer.BoneCount);
            
            // The list's capacity alone holds no elements; adding one identity per bone lets
            // BonesToWorldSpace assign by index and lets the bat read its bone before any pose has
            // been computed.
            for (int i = 0; i < AvatarRenderer.BoneCount; i++)
            {
                
                bonesWorldSpace.Add(Matrix.Identity);
            }
            //Codigo de inicializar los avatares externos puestos por defecto.
            avatarRenderer = null;
            

            if (avatarRenderer == null)
            {
                // Every avatar starts with a random look and the standing animation;
                // ConvertirEnAvatarJugador or ConvertirEnAvatarRandom can swap it later.
                avatarDescription = AvatarDescription.CreateRandom();
                avatarRenderer = new AvatarRenderer(avatarDescription, true);
                avatarAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            }
        }

        /// <summary>
        /// Only the player for the current state is advanced by ms: moving loops (true), batting
        /// and passing play once (false), and Quieto advances nothing.
        /// </summary>
        public void ActualizarAnimacion(int ms)
        {

            switch (estadoAvatar)
            {
                case EstadoAvatar.Moverse:
                    customAnimations[0].Update(TimeSpan.FromMilliseconds(ms), true);
                    break;
                case EstadoAvatar.Quieto:
                    break;
                case EstadoAvatar.Batear:
                    if (!bateado)
                    {
                        customAnimations[1].Update(TimeSpan.FromMilliseconds(ms), false);
                    }
                    break;
                case EstadoAvatar.Pasar:
                    // While passing, the rotation is forced to -45 degrees on every update.
                    rotacion = -45;
                    customAnimations[2].Update(TimeSpan.FromMilliseconds(ms), false);
                    // Example: with a 2000 ms pass animation, Pasar becomes true once the position
                    // reaches 1600 ms.
                    if (customAnimations[2].CurrentPosition.TotalMilliseconds + 400 >= customAnimations[2].Length.TotalMilliseconds)
                    {
                        Pasar = true;
                    }
                    break;
            }
        }


        /// <summary>
        /// Each bone's world matrix is its animation transform times its bind pose times its
        /// parent's world matrix; a root bone (parent -1) uses renderer.World. Parents are read
        /// from boneToUpdate in the same pass, so this relies on a parent's index coming before its
        /// children's. The list must already hold BoneCount entries.
        /// </summary>
        public static void BonesToWorldSpace(AvatarRenderer renderer, IList<Matrix> animationBoneTransforms, List<Matrix> boneToUpdate)
        {
            IList<Matrix> bonePoseTransforms = renderer.BindPose;
            IList<int> parentBones = renderer.ParentBones;

            for (int i = 0; i < AvatarRenderer.BoneCount; i++)
            {
                Matrix parentWorld = parentBones[i] == -1 ? renderer.World : boneToUpdate[parentBones[i]];
                boneToUpdate[i] = Matrix.Multiply(Matrix.Multiply(animationBoneTransforms[i], bonePoseTransforms[i]), parentWorld);
            }
        }

        private void DrawBaseballBat(Matrix vista, Matrix proyeccion)
        {
            // Offset in hand-bone space: a -20 degree turn about Y and a small shift, applied
            // before the hand tip's world matrix.
            Matrix bateWorldSpace = Matrix.CreateRotationY(MathHelper.ToRadians(-20)) * Matrix.CreateTranslation(0.01f, 0.05f, 0f);
            foreach (ModelMesh mesh in bate.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    if (color == Partido.ColorEquipoAzul)
                    {
                        effect.EmissiveColor = new Vector3(-255, 0, 1);
                    }
                    else
                    {
                        effect.EmissiveColor = new Vector3(1, 0, 0);
                    }
                    effect.LightingEnabled = true;

                    effect.World = bateWorldSpace * bonesWorldSpace[(int)Bone.HandTipRight];
                    effect.View = vista;
                    effect.Projection = proyeccion;
                }
                mesh.Draw();
            }
        }

        public void Dibujar(Matrix _vista, Matrix _proyeccion)
        {
            // Nothing is drawn until the renderer has finished loading.
            if (avatarRenderer.IsLoaded)
            {
                // Scale by 75, turn by rotacion degrees about Y, then place at posicion.
                avatarRenderer.World = Matrix.CreateScale(75) * Matrix.CreateRotationY(MathHelper.ToRadians(rotacion)) * Matrix.CreateWorld(posicion, Vector3.Forward, Vector3.Up);
                avatarRenderer.Projection = _proyeccion;
                avatarRenderer.View = _vista;

                switch (estadoAvatar)
                {
                    // Moving does not refresh bonesWorldSpace; only Quieto, Pasar and Batear do.
                    case EstadoAvatar.Moverse:
                        avatarRenderer.Draw(
                            customAnimations[0].BoneTransforms,
                            avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Quieto:
                        BonesToWorldSpace(avatarRenderer, avatarAnimation.BoneTransforms, bonesWorldSpace);
                        avatarRenderer.Draw(avatarAnimation.BoneTransforms, avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Pasar:
                        BonesToWorldSpace(avatarRenderer, customAnimations[2].BoneTransforms, bonesWorldSpace);
                        avatarRenderer.Draw(
                            customAnimations[2].BoneTransforms,
                            avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Batear:
                        // For batting, the world matrix is rebuilt with a reflection through the
                        // plane with normal (-1,0,1) through the origin, inserted between the
                        // rotation and the translation, which mirrors the avatar.
                        avatarRenderer.World = Matrix.CreateScale(75) * Matrix.CreateRotationY(MathHelper.ToRadians(rotacion));
                        avatarRenderer.World *= Matrix.CreateReflection(new Plane(new Vector4(-1,0,1,0)));
                       avatarRenderer.World *= Matrix.CreateWorld(posicion, Vector3.Forward, Vector3.Up);
                        avatarRenderer.Draw(
                            customAnimations[1].BoneTransforms,
                            avatarAnimation.Expression);
                        // This runs after the mirrored World is set, so the bones and the bat
                        // follow the mirrored hand; it must come before DrawBaseballBat.
                        BonesToWorldSpace(avatarRenderer, customAnimations[1].BoneTransforms, bonesWorldSpace);
                        DrawBaseballBat(_vista, _proyeccion);
                        break;
                }

                // Draw a shadow cast onto the ground.
                Vector3 ambient = avatarRenderer.AmbientLightColor;
                // Both light colors are saved here and restored after the shadow pass.
                Vector3 light = avatarRenderer.LightColor;

                // The light direction is changed here and is not restored afterwards.
                avatarRenderer.LightDirection = Vector3.Normalize(new Vector3(-300, 1000, 300));

                // Appending a shadow projection onto the plane y = 0 along the light direction
                // flattens the already drawn pose onto the ground.
                avatarRenderer.World *= Matrix.CreateShadow(
                    avatarRenderer.LightDirection, new Plane(Vector3.Up, 0));

                // Large negative light colors make the flattened copy draw dark.
                avatarRenderer.AmbientLightColor = avatarRenderer.LightColor = -1000 * Vector3.One;
                // The shadow reuses the same bone transforms as the main draw for each state.
                switch (estadoAvatar)
                {
                    case EstadoAvatar.Moverse:
                        avatarRenderer.Draw(customAnimations[0].BoneTransforms,
                            avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Quieto:
                        avatarRenderer.Draw(avatarAnimation.BoneTransforms, avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Pasar:
                        avatarRenderer.Draw(customAnimations[2].BoneTransforms, avatarAnimation.Expression);
                        break;
                    case EstadoAvatar.Batear:
                        avatarRenderer.Draw(customAnimations[1].BoneTransforms, avatarAnimation.Expression);
                        break;
                }

                // Restoring the colors keeps the next frame's main draw normally lit.
                avatarRenderer.AmbientLightColor = ambient;
                avatarRenderer.LightColor = light;
            }
        }

    }
}
