/*
 * Keeps a remaining rumble time for each gamepad. AgregarVibracion starts full-strength vibration
 * for 500 ms, and Actualizar counts the time down and turns the motors off when it runs out.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarBaseball
{
    public class GestorVibraciones
    {
        Dictionary<PlayerIndex, int> listaVibraciones;

        public GestorVibraciones()
        {
            listaVibraciones = new Dictionary<PlayerIndex, int>();
        }
        public void Actualizar(int ms)
        {
            // Only player indices 0 to 3 are checked.
            for (int i = 0; i < 4; i++)
            {
                if (listaVibraciones.ContainsKey((PlayerIndex)i))
                {
                    listaVibraciones[(PlayerIndex)i] -= ms;
                    // Example: 500 ms with 16 ms frames reaches -12 after 32 frames, and the
                    // motors are stopped then.
                    if (listaVibraciones[(PlayerIndex)i] < 0)
                    {
                        GamePad.SetVibration((PlayerIndex)i,0f,0f);
                        listaVibraciones.Remove((PlayerIndex)i);
                    }
                }
            }
        }
        /// <summary>
        /// Clears the timers without turning the motors off.
        /// </summary>
        public void LimpiarLista()
        {
            listaVibraciones.Clear();
        }


        public void AgregarVibracion(PlayerIndex indice)
        {
            // A pad that is already vibrating keeps its current timer rather than getting a new
            // 500 ms.
            if (!listaVibraciones.ContainsKey(indice))
            {
                listaVibraciones[indice] = 500;
                GamePad.SetVibration(indice, 1f,1f);
            }
        }
    }
}
