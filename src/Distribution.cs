/*
 * Builds spawning maps for the editor. One context-menu action writes ten turbulent noise PNGs.
 * Three other actions each load one of those noises, shape it with the inspector curves and save
 * it as the Wind, RewardLevel or ThreatLevel PNG. The map actions read Noise0 to Noise9 from disk,
 * so "Generate Noises" has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml.Serialization;

public class Distribution : MonoBehaviour
{
[Header("Distribution Paths")]
public AnimationCurve distributionAroundMajorCurves;
public AnimationCurve distributionAroundMajorCurvesDistance;

[Header("Major Curves")]
public AnimationCurve floor;
public AnimationCurve pimarySaveZone;
public AnimationCurve rewardDistributionHeight;
public AnimationCurve rewardDistributionDistance;
public AnimationCurve windDistributionHeight;
public AnimationCurve threatDistributionDistance;

[Header("Noises")]
public Vector2 resolution = new Vector2(1024,256);

// Start is called before the first frame update
void Start()
    {
        
    }

// Update is called once per frame
void Update()
    {
        
    }

[ContextMenu("Generate Noises")]
public void generateNoises(){
// This writes exactly ten files, Noise0 to Noise9, which is the range the map actions choose from.
for(int i=0;i<10;i++){
Texture2D tex = GenerationUtility.generateNoise((int)resolution.x,(int)resolution.y);
            tex = GenerationUtility.applyTurbulence(tex,16);
byte[] bytes = tex.EncodeToPNG();
File.WriteAllBytes(Application.dataPath +"/Spawning/Noises/Noise"+i+".png", bytes);    
}

}

[ContextMenu("Generate Wind Map")]
public void genWindMap(){
float randomNoise01 = 0f;
while(true){
 // Random.Range with int arguments excludes its upper bound, so the index is 0 to 9 and always
 // names an existing noise file.
 randomNoise01 = UnityEngine.Random.Range(0,10);
if(randomNoise01!=10f){
break;
}
}
// LoadImage replaces this size with the PNG's own dimensions.
Texture2D dist = new Texture2D(Mathf.FloorToInt(resolution.x),Mathf.FloorToInt(resolution.y));
 dist.LoadImage(File.ReadAllBytes(Application.dataPath +"/Spawning/Noises/Noise"+Mathf.FloorToInt(randomNoise01)+".png"));
// All three maps start with this same shaping step, so they differ only in the distribution steps
// that follow.
Texture2D tex = EditUtility.applyCurve(dist, pimarySaveZone, distributionAroundMajorCurves, distributionAroundMajorCurvesDistance);
 tex = EditUtility.applyDistribution(tex,windDistributionHeight, true);
            tex = EditUtility.removeFloor(tex,floor);
byte[] bytes = tex.EncodeToPNG();
File.WriteAllBytes(Application.dataPath +"/Spawning/Noises/Wind.png", bytes);    
}

[ContextMenu("Generate RewardLevel Map")]
public void genRewardMap(){
float randomNoise01 = 0f;
while(true){
 randomNoise01 = UnityEngine.Random.Range(0,10);
if(randomNoise01!=10f){
break;
}
}
Texture2D dist = new Texture2D(Mathf.FloorToInt(resolution.x),Mathf.FloorToInt(resolution.y));
 dist.LoadImage(File.ReadAllBytes(Application.dataPath +"/Spawning/Noises/Noise"+Mathf.FloorToInt(randomNoise01)+".png"));
Texture2D tex = EditUtility.applyCurve(dist, pimarySaveZone, distributionAroundMajorCurves, distributionAroundMajorCurvesDistance);
 tex = EditUtility.applyDistribution(tex,rewardDistributionHeight, true);
        // The reward map is the only one that applies both a height and a distance distribution,
        // height first.
        tex = EditUtility.applyDistribution(tex,rewardDistributionDistance, false);
                    tex = EditUtility.removeFloor(tex,floor);
            
byte[] bytes = tex.EncodeToPNG();
File.WriteAllBytes(Application.dataPath +"/Spawning/Noises/RewardLevel.png", bytes);    
}

[ContextMenu("Generate ThreatLevel Map")]
public void genThreatMap(){
float randomNoise01 = 0f;
while(true){
 randomNoise01 = UnityEngine.Random.Range(0,10);
if(randomNoise01!=10f){
break;
}
}
Texture2D dist = new Texture2D(Mathf.FloorToInt(resolution.x),Mathf.FloorToInt(resolution.y));
 dist.LoadImage(File.ReadAllBytes(Application.dataPath +"/Spawning/Noises/Noise"+Mathf.FloorToInt(randomNoise01)+".png"));
Texture2D tex = EditUtility.applyCurve(dist, pimarySaveZone, distributionAroundMajorCurves, distributionAroundMajorCurvesDistance);
 // The threat map applies only a distance distribution, then floor removal.
 tex = EditUtility.applyDistribution(tex,threatDistributionDistance, false);
 tex = EditUtility.removeFloor(tex,floor);

byte[] bytes = tex.EncodeToPNG();
File.WriteAllBytes(Application.dataPath +"/Spawning/Noises/ThreatLevel.png", bytes);    
}

}
