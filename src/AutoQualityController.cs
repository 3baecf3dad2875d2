/*
 * Picks graphics settings once at startup from the device's memory (MB) and core count: a quality
 * preset, a texture resolution cap and an anti-aliasing level.
 */
using UnityEngine;

public class AutoQualityController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        AutoQualitySettings();
    }
    void AutoQualitySettings(){
        int systemMemory = SystemInfo.systemMemorySize;
        int systemProcessorCount = SystemInfo.processorCount;

        // The preset goes first because SetQualityLevel applies that level's own texture and
        // anti-aliasing values, which would replace the ones set below if the order were swapped.
        // Example: 4 cores and 1024 MB gives level 1, texture limit 1 and 8x anti-aliasing.
        setUpQualityLevel (systemProcessorCount, systemMemory);
        setUpTexture (systemMemory);
        setUpAntialiasing (systemProcessorCount);
    }

    void setUpQualityLevel(int cpus,int memory){
        if (cpus > 2 && memory > 1400)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else
        {
            QualitySettings.SetQualityLevel(1);
        }
    }

    void setUpAntialiasing(int cpus){
        if (cpus == 1)
        {
            QualitySettings.antiAliasing = 2;
        }
        else
        {
            QualitySettings.antiAliasing = 8;
        }
    }

    void setUpTexture(int memory){
        if (memory < 500)
        {
            // A limit of 2 drops two mip levels, so textures load at a quarter of full resolution;
            // 1 is half and 0 is full.
            QualitySettings.masterTextureLimit = 2;
        }
        if (memory >= 500 && memory < 1400)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        if (memory >= 1400)
        {
            QualitySettings.masterTextureLimit = 0;
        }
    }
}
