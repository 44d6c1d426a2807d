using UnityEngine;

/// <summary>
/// Wobbles the object around a rest position with Perlin noise while useNoiseInPosition is on, and
/// puts it back on the rest position when it is turned off.
/// </summary>
[System.Serializable]
public class NoiseMovement : MonoBehaviour
{
    public bool useNoiseInPosition;
    bool usedNoiseInPositionInLastFrame;
    public float noiseAmplitude;
    public float noiseOscillationSpeed;
    Perlin noise;
    Vector3 initPosition;
    float timeNoise;

    public NoiseMovement()
    {
        noiseAmplitude = 2.0f;
        noiseOscillationSpeed = 1.0f;
    }

    public virtual void Start()
    {
        initPosition = transform.position;
        noise = new Perlin();
    }

    public virtual void Update()
    {
        // The countdown is refilled only by StartNoise(true), so noise switches itself off about
        // one second after the last StartNoise(true) call.
        timeNoise = timeNoise - Time.deltaTime;
        if (timeNoise <= 0)
        {
            StartNoise(false);
        }

        // On the frame noise turns on, the current position is taken as the new rest position, so
        // any move made while noise was off is kept.
        if (useNoiseInPosition && !usedNoiseInPositionInLastFrame)
        {
            initPosition = transform.position;
        }
        else if (!useNoiseInPosition && usedNoiseInPositionInLastFrame)
        {
            // On the frame noise turns off, the object snaps back to the rest position so no noise
            // offset is left behind.
            transform.position = initPosition;
        }
        usedNoiseInPositionInLastFrame = useNoiseInPosition;

        if (useNoiseInPosition)
        {
            Vector3 offset = new Vector3();
            //arbitrary numbers to sample the noise at -  we could us any three numbers, and just use
            //them as x,y,z of the offset - using time here is just eye candy.

            float xOffset = Time.time * noiseOscillationSpeed * 0.1365143f;
            float yOffset = Time.time * noiseOscillationSpeed * 1.21688f;
            float zOffset = Time.time * noiseOscillationSpeed * 2.5564f;
            //get noise for x,y,z axis
            //and multiply it by noiseAmplitude to make it bigger

            offset.x = noise.Noise(xOffset + transform.position.x, xOffset + transform.position.y, xOffset + transform.position.y);
            offset.y = noise.Noise(yOffset + transform.position.x, yOffset + transform.position.y, yOffset + transform.position.y);
            offset.z = noise.Noise(zOffset + transform.position.x, zOffset + transform.position.y, zOffset + transform.position.y);

            // Offsets are centred on the rest position and scaled to about noiseAmplitude units, 2
            // by default.
            offset *= noiseAmplitude;

            transform.position = initPosition + offset;
        }
    }

    /// <summary>
    /// Passing true starts one second of noise; passing false stops it on the next Update.
    /// </summary>
    public virtual void StartNoise(bool value)
    {
        useNoiseInPosition = value;
        if (useNoiseInPosition)
        {
            timeNoise = 1;
        }

    }

}
