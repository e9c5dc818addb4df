/*
 * Creates pooled particle effects at Start so that impacts can reuse instances instead of creating
 * them. On each of particle_max passes, one instance of each of the seven ParticleSystem prefabs
 * is created, parented under this object, stopped and cleared. The *_num fields are cursors that
 * callers advance and wrap, as network_management does with blood_num.
 */
using UnityEngine;
using System.Collections.Generic;

public class pool_manager : MonoBehaviour 
{
    public Transform bullet_perefab;
    public Transform bullet_decal_perefab;

    public ParticleSystem concrete_perefab;
    public ParticleSystem wood_perefab;
    public ParticleSystem metal_perefab;
    public ParticleSystem sand_perefab;
    public ParticleSystem dirt_perefab;
    public ParticleSystem explosion_perefab;
    public ParticleSystem blood_perefab;

    /// <summary>
    /// Each cursor indexes its matching list and must stay below that list's Count; callers reset
    /// it to 0 when it reaches the end.
    /// </summary>
    public int bullet_num;
    public int bullet_decal_num;
    public int concrete_num;
    public int wood_num;
    public int metal_num;
    public int sand_num;
    public int dirt_num;
    public int explosion_num;
    public int blood_num;

    public int bullet_max = 100;
    public int bullet_decal_max = 100;
    /// <summary>
    /// One value sets how many instances each of the seven particle lists gets, 100 each by
    /// default.
    /// </summary>
    public int particle_max = 100;

    public List<Transform> bullet = new List<Transform>();
    public List<Transform> bullet_decal = new List<Transform>();

    public List<ParticleSystem> concrete = new List<ParticleSystem>();
    public List<ParticleSystem> wood = new List<ParticleSystem>();
    public List<ParticleSystem> metal = new List<ParticleSystem>();
    public List<ParticleSystem> sand = new List<ParticleSystem>();
    public List<ParticleSystem> dirt = new List<ParticleSystem>();
    public List<ParticleSystem> explosion = new List<ParticleSystem>();
    public List<ParticleSystem> blood = new List<ParticleSystem>();
    
    /// <summary>
    /// Start must run before any caller indexes these lists, and concrete[i] and the others refer
    /// to the new instance only while each list starts out empty.
    /// </summary>
    void Start () 
    {
        //# create bullets particles effect ================
        for (int i = 0; i < particle_max; i++)
        {
            //# concrete =================
            concrete.Add(Instantiate(concrete_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            // The -90° x rotation is set while the instance is still unparented, so it is a world
            // rotation that Unity keeps when the parent is assigned. Explosion and blood skip this
            // step and stay at identity.
            concrete[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
            concrete[i].transform.parent = this.transform;
            // Stop and Clear leave the instance idle and invisible until a caller moves it and
            // calls Play.
            concrete[i].Stop();
            concrete[i].Clear();

            //# metal =================
            metal.Add(Instantiate(metal_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            metal[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
            metal[i].transform.parent = this.transform;
            metal[i].Stop();
            metal[i].Clear();

            //# wood =================
            wood.Add(Instantiate(wood_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            wood[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
            wood[i].transform.parent = this.transform;
            wood[i].Stop();
            wood[i].Clear();

            //# sand =================
            sand.Add(Instantiate(sand_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            sand[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
            sand[i].transform.parent = this.transform;
            sand[i].Stop();
            sand[i].Clear();

            //# dirt =================
            dirt.Add(Instantiate(dirt_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            dirt[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
            dirt[i].transform.parent = this.transform;
            dirt[i].Stop();
            dirt[i].Clear();

            //# explosion =================
            explosion.Add(Instantiate(explosion_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            // The explosion and blood instances are parented and stopped just like the others, but
            // keep the identity rotation they were created with.
            explosion[i].transform.parent = this.transform;
            explosion[i].Stop();
            explosion[i].Clear();

            //# blood =================
            blood.Add(Instantiate(blood_perefab, this.transform.position, Quaternion.identity) as ParticleSystem);
            blood[i].transform.parent = this.transform;
            blood[i].Stop();
            blood[i].Clear();
        }
	}

}
