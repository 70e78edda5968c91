/*
 * Draws normally distributed samples with the ziggurat method. The constructor precomputes 128
 * stacked equal-area blocks under an unnormalized Gaussian curve. NextSample picks a block and a
 * sign from random bits and loops until a draw is accepted. The base block falls back to
 * SampleTail beyond __R, and the mu/sigma overload rescales a standard sample.
 */
using UnityEngine;
using System;
public class ZigguratGaussianSampler
{
    #region Constants
    private const Int32 __blockCount = 128;
    private const Single __R = 3.4426198f;
    private const Single __A = 0.00991256303f;
    private const Single __UIntToU = 0.00000000023283064f;
    #endregion
 
    #region Fields
    private readonly Single[] _x;
    private readonly Single[] _y;
    private readonly UInt32[] _xComp;
    private readonly Single _A_Div_Y0;
    #endregion
 
    public ZigguratGaussianSampler()
    {
        _x = new Single[__blockCount + 1];
        _y = new Single[__blockCount];
 
        _x[0] = __R;
        _y[0] = GaussianPdfDenorm(__R);
 
        _x[1] = __R;
        // Each y step adds __A / x, so every block has area __A, and the next x comes from
        // inverting the curve at the previous y.
        _y[1] = _y[0] + __A / _x[1];
 
        for (var i = 2; i < __blockCount; ++i)
        {
            _x[i] = GaussianPdfDenormInv(_y[i - 1]);
            _y[i] = _y[i - 1] + __A / _x[i];
        }
 
        _x[__blockCount] = 0;
 
        _A_Div_Y0 = __A / _y[0];
 
        _xComp = new UInt32[__blockCount];
        _xComp[0] = (UInt32)((__R * _y[0] / __A) * UInt32.MaxValue);
 
        for (var i = 1; i < __blockCount - 1; ++i)
        {
            // The ratio x[i+1]/x[i] becomes a 32-bit threshold. Draws below it lie left of where
            // the curve reaches the block's top, so they are accepted without an exponential.
            _xComp[i] = (UInt32)((_x[i + 1] / _x[i]) * UInt32.MaxValue);
        }
 
        _xComp[__blockCount - 1] = 0;
    }
 
    #region Methods
    public Single NextSample()
    {
        while (true)
        {
            var u = (Byte)UnityEngine.Random.Range(Byte.MinValue, Byte.MaxValue);
            // The low seven bits choose one of the 128 blocks, and the top bit chooses the sign.
            var i = u & 0x7F;
            var s = (u & 0x80) == 0 ? -1.0f : 1.0f;
            var u0 = (UInt32)UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
 
            if (i == 0)
            {
                if (u0 < _xComp[0])
                {
                    return (u0 * __UIntToU) * _A_Div_Y0 * s;
                }
 
                return SampleTail() * s;
            }
 
            if (u0 < _xComp[i])
            {
                return ((u0 * __UIntToU) * _x[i]) * s;
            }
 
            var x = (u0 * __UIntToU) * _x[i];
 
            // In the wedge between the rectangle and the curve, a uniform height between y[i-1]
            // and y[i] is tested against the curve itself.
            if (_y[i - 1] + (_y[i] - _y[i - 1]) * (Single)UnityEngine.Random.Range(0.0f, 1.0f) < GaussianPdfDenorm(x))
            {
                return x * s;
            }
        }
    }
 
    public Single NextSample(Single mu, Single sigma)
    {
        // With mu 10 and sigma 2, a standard sample of -0.5 returns 9.
        return mu + NextSample() * sigma;
    }
 
    private Single SampleTail()
    {
        Single x, y;
 
        do
        {
            // x is exponential with rate __R and is kept when 2y ≥ x², so __R + x follows the
            // Gaussian tail past __R.
            x = (-UnityEngine.Mathf.Log((Single)UnityEngine.Random.Range(0.0f, 1.0f)) / __R);
            y = (-UnityEngine.Mathf.Log((Single)UnityEngine.Random.Range(0.0f, 1.0f)));
        }
        while ((y + y) < (x * x));
 
        return __R + x;
    }
 
    private Single GaussianPdfDenorm(Single x)
    {
        return (Single)UnityEngine.Mathf.Exp(-(x * x) / 2.0f);
    }
 
    private Single GaussianPdfDenormInv(Single y)
    {
        return (Single)UnityEngine.Mathf.Sqrt(-2.0f * (Single)UnityEngine.Mathf.Log(y));
    }
    #endregion
}
