/*
 * Spawns copies of a prefab under a generated root object: OnEnable creates the root and resets
 * timing, Update waits startTime seconds and then every intervald seconds instantiates numPerTime
 * copies with random offset, rotation and scale until maxNum is reached, and OnDisable destroys
 * the root with all its copies. When the product of local scales up the hierarchy changes, the
 * position and scale ranges are multiplied by the same ratio.
 */
using UnityEngine;
using System.Collections;

using Dravonix;
using Dravonix.Unity;

[System.Serializable]
public class Random2
{
	public float max;
	public float min;
}

[System.Serializable]
public class RandomVector3
{
		public Random2 X;
		public Random2 Y;
		public Random2 Z;
}

public class tp_prefabParticle : MonoBehaviour {

	public GameObject prefab; //克隆物体
	public float startTime = 0;	// 几秒后开始产生克隆物体
	public int maxNum; //最大值
	public RandomVector3 pos;//克隆物体的位置的随机范围
	public RandomVector3 rot;//克隆物体的角度的随机范围
	public int numPerTime = 1;//同一时刻的克隆物体的数量
	public RandomVector3 scale = new RandomVector3(){X = new Random2(){max = 1,min = 1},Y = new Random2(){max = 1,min = 1},Z = new Random2(){max = 1,min = 1}};//克隆物体的大小的随机范围
	public bool constrain = true; //物体的大小是否受RandomVector3所限制，如果是-》x轴和y轴和z轴的大小都同一个值
	public bool noParent = false;//克隆物体父物体的父子关系
	public float intervald = 1;	//间隔克隆时间
	
	public float subDestoryTime = -1; //每个子物体的毁灭时间
	public float destoryTime = -1; //子物体组成的父物体毁灭时间
	
	private GameObject root; //子物体集合的父物体
	float _startTime; //游戏开始后的时间
	float _nowTime = 0;  //当前时间
	private bool _first = true;
	private string _perfabName = "perfab";
	private ArrayList cloneArray = new ArrayList();
	private Transform _transform;

	private Vector3 m_Scale = Vector3.one;

	void OnEnable () {	//运行物体的时候对参数初始化
		// Without a prefab nothing is set up, so root stays null and Update keeps returning early.
		if(prefab==null){
		return;
		}
		_startTime = Time.time;
		_nowTime = Time.time;
		_first = true;
		_transform = this.transform;
		if(root == null){
			root = new GameObject();
			_perfabName = prefab.name;
			root.name = _perfabName + "_subRoot";
			if(!noParent){
				root.transform.parent = _transform;
				root.transform.localScale = Vector3.one;
				root.transform.localPosition = Vector3.zero;
			} else {
				root.transform.position = _transform.position;
			}
			
		}
		// Destroying root after destoryTime also removes every copy parented under it; a negative
		// value keeps it.
		if (destoryTime >=  0) {   //子物体资源空间回收
			Destroy(root, destoryTime);
		}
		cloneArray.Clear();
		m_Scale = GetScaleValue();
	}
	
	void OnDisable(){ //删除物体时的回收
		Destroy(root);
		root = null;
		cloneArray.Clear();
	}
	
	// Update is called once per frame
	void Update () { //开始运行时
		if(Time.time - _startTime - startTime < 0){ //开始服务时间
			return;
		}
		if(_first){ //第一次运行update
			// Backdating the last spawn time by one interval makes the first batch spawn on the
			// first frame past startTime.
			_nowTime = Time.time-intervald;
			_first = false;
		}
		if(prefab ==null || root == null){
			cloneArray.Clear();
			return; 
		} 
		// cloneArray is not pruned when copies are destroyed, so maxNum caps copies spawned since
		// the last enable, not those alive; a negative maxNum means no limit. With maxNum 3 and
		// numPerTime 2, the second batch stops after one copy.
		if(maxNum >= 0 && cloneArray.Count > maxNum-1) //子物体超过最大数量
		{
			return;
		}
		if(Time.time - _nowTime >= intervald){ //生成子物体

			Transform _rootT = root.transform;
			for(int i=0;i<numPerTime;i++){
			    var pos_now = randomVector3(pos)+_transform.position ;
				GameObject obj = (GameObject)Instantiate(prefab
				                                         , 
				 pos_now //随机位置
				 ,_rootT.rotation); //随机角度和_root父物体一致

				obj.transform.parent = _rootT;
				obj.transform.localEulerAngles = randomVector3(rot);//obj的角度
				
				// With constrain set, one value from the X range is used on all three axes and the
				// Y and Z ranges are ignored.
				if(constrain){
					float val = Random.Range(scale.X.max,scale.X.min);
					obj.transform.localScale = new Vector3(val,val,val);
				}
				else{
					obj.transform.localScale = randomVector3(scale); //随机值取value
				}
				// Names are the prefab name followed by the spawn index, such as Spark0, Spark1.
				obj.name = _perfabName + cloneArray.Count.ToString();
						
			

				if ( subDestoryTime >= 0 ) {
				  Destroy(obj,subDestoryTime);	
				}
				
				cloneArray.Add(obj);
				if(maxNum >= 0 && cloneArray.Count > maxNum-1){
					return;
				}
			}
			
			_nowTime = Time.time;
		}

		Vector3 vec = GetScaleValue();
		if(vec != m_Scale)
		{
			AdjustPositionAndScale(ref pos,ref scale,vec,m_Scale);
			m_Scale = vec;
		}
	}
	private Vector3 randomVector3( RandomVector3 vec3 ){ //返回vec3的随机值 RandomVector3{X.min - X.max, Y.min - Y.max,Z.min - Z.max}
		float x = Random.Range(vec3.X.max,vec3.X.min);
		float y = Random.Range(vec3.Y.max,vec3.Y.min);
		float z = Random.Range(vec3.Z.max,vec3.Z.min);
		return new Vector3(x,y,z);
	}

	private Vector3 GetScaleValue()
	{
		Transform t = _transform;
		Vector3 vec = t.localScale;
		// Multiplies local scales from this object up to the topmost parent, axis by axis: own
		// scale 2 under a parent of scale 3 gives 6.
		while(null != t.parent)
		{
			t = t.parent;
			vec = new Vector3(vec.x * t.localScale.x,vec.y * t.localScale.y,vec.z * t.localScale.z);
		}
		return vec;
	}

	private void AdjustPositionAndScale(ref RandomVector3 aPos,ref RandomVector3 aScale,Vector3 vecCurrentScale,Vector3 vecScale)
	{
		// Ratio of new to old accumulated scale; if it doubled, a position range of -1 to 1
		// becomes -2 to 2 and the scale ranges double too, edited in place so the change stays in
		// the component's fields.
		Vector3 vec = new Vector3(vecCurrentScale.x/vecScale.x,vecCurrentScale.y/vecScale.y,vecCurrentScale.z/vecScale.z);

		aPos.X.min *= vec.x;
		aPos.X.max *= vec.x;

		aPos.Y.min *= vec.y;
		aPos.Y.max *= vec.y;

		aPos.Z.min *= vec.z;
		aPos.Z.max *= vec.z;

		aScale.X.min *= vec.x;
		aScale.X.max *= vec.x;
		
		aScale.Y.min *= vec.y;
		aScale.Y.max *= vec.y;
		
		aScale.Z.min *= vec.z;
		aScale.Z.max *= vec.z;
	}
}
