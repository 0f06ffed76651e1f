using System;

namespace ValbeTor.TrafInsp.Domain.Model
{
    /// <summary>
    /// Banner size
    /// </summary>
    [Flags]
    public enum BannerSize
    {
        /// <summary>
        /// Size728X90
        /// </summary>
        Size728X90 = 1,

        /// <summary>
        /// Size468X60
        /// </summary>
        Size468X60 = 2,

        /// <summary>
        /// Size234X60
        /// </summary>
        Size234X60 = 4,

        /// <summary>
        /// Size240X400
        /// </summary>
        Size240X400 = 8,

        /// <summary>
        /// Size160X600
        /// </summary>
        Size160X600 = 16,

        /// <summary>
        /// Size120X600
        /// </summary>
        Size120X600 = 32,

        /// <summary>
        /// Size120X240
        /// </summary>
        Size120X240 = 64,

        /// <summary>
        /// Size300X250
        /// </summary>
        Size300X250 = 128,

        /// <summary>
        /// Size200X300
        /// </summary>
        Size200X300 = 256,

        /// <summary>
        /// Size336X280
        /// </summary>
        Size336X280 = 512,

        /// <summary>
        /// Size125X125
        /// </summary>
        Size125X125 = 1024,

        /// <summary>
        /// Size88X31
        /// </summary>
        Size88X31 = 2048
    }
}
