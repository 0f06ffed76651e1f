/*
 * A WPF shader effect that loads a compiled pixel shader from this assembly's resources and feeds
 * it one brush through sampler register 0. The constructor builds the resource URI from the
 * assembly's short name, which is looked up once and cached.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Sollenix.Helpers.Effects
{
    public class DeeperColorEffect : ShaderEffect
    {
        /// <summary>
        /// Ties Input to sampler register 0 of the pixel shader.
        /// </summary>
        public static DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(DeeperColorEffect), 0);

        private static string m_AssemblyShortName;


        public DeeperColorEffect()
        {
            var pixelShader = new PixelShader();
            var uri = new System.Uri("pack://application:,,,/" + AssemblyShortName + ";component/Themes/Effects/DeeperColor.ps");
            pixelShader.UriSource = uri;
            PixelShader = pixelShader;

            // Sends the current Input value to the shader once it is attached.
            UpdateShaderValue(InputProperty);
        }

        private static string AssemblyShortName {
            get {
                // The name is read on first use and reused afterwards.
                if (m_AssemblyShortName == null)
                {
                    System.Reflection.AssemblyName assemblyName = typeof(DeeperColorEffect).Assembly.GetName();
                    m_AssemblyShortName = assemblyName.Name;
                }
                return m_AssemblyShortName;
            }
        }

        public Brush Input {
            get { return (Brush)GetValue(InputProperty); }
            set
            {
                this.SetValue(InputProperty, value);
            }
        }
    }
}
