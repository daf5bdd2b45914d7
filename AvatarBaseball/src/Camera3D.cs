/*
 * Holds a fixed perspective projection and a view matrix chosen by the active camera mode, plus a
 * position that slides during the team presentation. The Activar methods switch mode and remember
 * the previous one, and the aerial modes build their look-at view at that moment. Actualizar moves
 * the presentation position each frame until it passes a limit and then marks the presentation
 * finished.
 */
using Microsoft.Xna.Framework;

namespace AvatarBaseball
{
    public class Camera3D
    {
        public enum PosicionesCamera{Nula,Aerea,Aerea2,Aerea3,PresentacionEquipos,PresentacionEquiposTerminada};
        Vector3[] posiciones;
        Vector3[] objetivos;
        Vector3 posicionActual;
        public Vector3 PosicionActual { get { return posicionActual; } }
        public PosicionesCamera actual;
        PosicionesCamera anterior;
        Matrix proyeccion;
        public Matrix MatrizProyeccion
        {
            set { proyeccion = value; }
            get { return proyeccion; }
        }
        Matrix vista;
        public Matrix MatrizVista { get { return vista; } }

        public Camera3D(Vector3[] _posiciones, Vector3[] _objetivos)
        {
            
            posiciones = _posiciones;
            objetivos = _objetivos;
            actual = PosicionesCamera.Nula;
            // 45 degree field of view, 16:9 aspect ratio, near plane 1 and far plane 10000.
            proyeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), 16 / 9f, 1f, 10000f);
            ActivarCamaraAerea();
        }

        public void ActivarCamaraAerea()
        {
            // Returning early keeps anterior from being overwritten with the mode that is already
            // active.
            if (actual == PosicionesCamera.Aerea)
            {
                return;
            }
            anterior = actual;
            this.actual = PosicionesCamera.Aerea;
            vista = Matrix.CreateLookAt(new Vector3(300, 400, -300), new Vector3(-400,0,400), Vector3.Up);
        }
        Vector3 direccion = new Vector3(-.01f,0,-.01f);
        public void ActivarCameraPresentacionEquipos()
        {
            anterior = actual;
            // Start point: (100,100,500) - (-0.01,0,-0.01)*20000 = (300,100,700). This does not
            // set vista.
            posicionActual = new Vector3(100,100,500)-direccion*20000;

            this.actual = PosicionesCamera.PresentacionEquipos;
        }

        public void ActivarCameraAerea2()
        {
            if (actual == PosicionesCamera.Aerea2)
            {
                return;
            }
            anterior = actual;
            this.actual = PosicionesCamera.Aerea2;
            vista = Matrix.CreateLookAt(new Vector3(900,1200,-900), new Vector3(-800,0,800), Vector3.Up);

        }

        public void Actualizar(int ms)
        {
            if (actual == PosicionesCamera.PresentacionEquipos)
            {
                // Each ms moves X by -0.011, so going from 300 to past -700 takes about 91 seconds
                // of updates.
                if (posicionActual.X > -700)
                    posicionActual += direccion * ms*1.1f;
                else
                    actual = PosicionesCamera.PresentacionEquiposTerminada;
            }
        }

    }
}
