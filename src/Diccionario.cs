/*
 * Translates the registered UI labels between English, Spanish and Chinese by looking up each
 * label's English text in one of two maps. Awake fills the maps and stores every label's current
 * text as its English source. It then restores the saved language from PlayerPrefs or, with none
 * saved, picks one from the system language. CambiarIdioma changes and saves the language and
 * retranslates all labels, and Traductor also translates loose strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Diccionario  : MonoBehaviour{
	
	
	/// <summary>
	/// Keys are lowercase English and lookups lowercase their input, so keys must stay lowercase.
	/// Add throws on a duplicate key.
	/// </summary>
	Dictionary<string, string> inglesChino = new Dictionary<string, string>();
	Dictionary<string, string> inglesEspanol = new Dictionary<string, string>();
	
	/// <summary>
	/// Saved in PlayerPrefs as its integer, so the order of the values must not change.
	/// </summary>
	public enum Idioma { Ingles = 0,  Espanol, Chino  };
	
	
	[HideInInspector]
	public Idioma idioma  ;

	/// <summary>
	/// Each label needs a UIStretch component, which TraducirTodosLabels reaches for.
	/// </summary>
	public UILabel[] todosLabels;

	void LlenarDiccionario () {

		inglesChino.Add ("play" , "开始" );
		inglesChino.Add ("options" , "选项" );
		inglesChino.Add ("enter your nickname" , "输入昵称"); 
		inglesChino.Add ("session" , "登陆" );
		inglesChino.Add ("store" , "商店" );
		inglesChino.Add ("achievement" , "成就" );
		inglesChino.Add ("leaderboard" , "排行榜" );
		inglesChino.Add ("buy coins" , "购买钱币" );
		inglesChino.Add ("nickname" , "输入昵称" );
		inglesChino.Add ("your coins" , "你的钱币" );
		inglesChino.Add ("get powerups with coins" , "用金币购买道具" );
		inglesChino.Add ("name" , "昵称"  );
		inglesChino.Add ("walls" , "完成墙壁数"  );
		inglesChino.Add ("rank" , "排名" );
		inglesChino.Add ("global" , "刷新");
		inglesChino.Add ("continue" , "继续" );
		inglesChino.Add ("retry" , "再试一次"  );
		inglesChino.Add ("scores" , "分数");
		inglesChino.Add ("menu" , "菜单" );
		inglesChino.Add ("more" , "更多"  );
		inglesChino.Add ("you reached" , "穿越过了"  );
		inglesChino.Add ("wallss" , "面墙"  );
		inglesChino.Add ("settings" , "环境"  );
		inglesChino.Add ("life" , "生命"  );
		inglesChino.Add ("save me" , "救我"  );
		inglesChino.Add ("not enough coins" , "没有足够的硬币"  );
		inglesChino.Add ("loading" , "加载"  );
		inglesChino.Add ("points" , "积分"  );
		inglesChino.Add ("refresh" , "刷新分数"  );
		inglesChino.Add ("rocket" , "火箭"  );
		inglesChino.Add ("inuisible" , "隐形"  );
		inglesChino.Add ("slow time" , "减速"  );
		inglesChino.Add ("exit" , "退出"  );
		inglesChino.Add ("close the game ?" , "确定退出游戏 ?"  );
		inglesChino.Add ("cancel" , "取消"  );
		inglesChino.Add ("nokabe" , "墙来了"  );
	
		inglesEspanol.Add("play","Jugar");
		inglesEspanol.Add("options","Opciones");
		inglesEspanol.Add("enter your nickname","Pon tu apodo");
		inglesEspanol.Add("session","Sesion");
		inglesEspanol.Add("store","Tienda");
		inglesEspanol.Add("achievement","Logros");
		inglesEspanol.Add("leaderboard","Puntajes");
		inglesEspanol.Add("buy coins","Compra monedas");
		inglesEspanol.Add("nickname","Apodo");
		inglesEspanol.Add("your coins","Tus monedas");
		inglesEspanol.Add("get powerups with coins","Cambia monedas por poderes");
		inglesEspanol.Add("name","Nombre");
		inglesEspanol.Add("walls","Muros");
		inglesEspanol.Add("rank","Puesto");
		inglesEspanol.Add("global","Global");
		inglesEspanol.Add("continue","Continuar");
		inglesEspanol.Add("retry","Reintentar");
		inglesEspanol.Add("scores","Puntajes");
		inglesEspanol.Add("menu","Menu");
		inglesEspanol.Add("more","+ Juegos");
		inglesEspanol.Add("you reached","Tu pasaste");
		inglesEspanol.Add("wallss","muros");
		inglesEspanol.Add("settings","Configuracion");
		inglesEspanol.Add("life","vidas");
		inglesEspanol.Add("save me","Salvame");
		inglesEspanol.Add("not enough coins","No tienes monedas suficientes");
		// Some keys exist only in the Spanish map; in Chinese these are not found, and the label
		// keeps its text.
		inglesEspanol.Add("lifes","Vidas");
		inglesEspanol.Add("slow time","Tiempo Lento");
		inglesEspanol.Add("invisibility","Invisible");
		inglesEspanol.Add("inuisible","Invisible");
		inglesEspanol.Add("rocket","Misil");
		inglesEspanol.Add("loading","Cargando");
		inglesEspanol.Add("points","Puntos");
		inglesEspanol.Add("refresh","Actualizar");
		inglesEspanol.Add("exit","Salir");
		inglesEspanol.Add("close the game ?","Cerrar el juego ?");
		inglesEspanol.Add("cancel","Cancelar");
		inglesEspanol.Add("nokabe","Nokabe");
		
	}
	
	void Awake(){

		LlenarDiccionario ();

		// Must run before any translation, since translating overwrites label.text.
		GuardarTextoOrignalIngles();
        
        // -1 marks that no language has been saved yet.
        int idiomaGuardado = PlayerPrefs.GetInt("idioma", -1);
		
		if( idiomaGuardado != -1 ){
			idioma = (Idioma)idiomaGuardado;
		}
		
        if (idiomaGuardado == -1)
        {
            // idioma still holds its default, English, so only Spanish or Chinese systems cause a
            // change, and that change is saved.
            if (Application.systemLanguage == SystemLanguage.Spanish)
                CambiarIdioma(Idioma.Espanol);

            if (Application.systemLanguage == SystemLanguage.Chinese)
                CambiarIdioma(Idioma.Chino);
        }
        else
        {
			// idioma was set directly above, so CambiarIdioma would see no change and do nothing.
			// English needs no work because the labels already show English.
			if( idioma != Idioma.Ingles){
           		 TraducirTodosLabels();
			}
        }
		
	}

	public void ClicEspanol(){
		print("clic espanol " );
		CambiarIdioma( Idioma.Espanol );
	}

	public void ClicIngles(){
		print("clic ingles " );
		CambiarIdioma( Idioma.Ingles );
	}
	public void ClicChino(){
		print("clic chino " );
		CambiarIdioma( Idioma.Chino );
	}

	/// <summary>
	/// Does nothing when the language is unchanged; otherwise it saves the new language and
	/// retranslates.
	/// </summary>
	public void CambiarIdioma(  Idioma nuevoIdioma  ){
		
		if( idioma != nuevoIdioma ){

			idioma = nuevoIdioma;
			PlayerPrefs.SetInt("idioma", (int) idioma);

			TraducirTodosLabels();	
		}		
				
	}
	
		
	public void GuardarTextoOrignalIngles(){
		foreach (UILabel label in todosLabels){
			label.textoIngles = label.text;
		}
	}  
	public void TraducirTodosLabels(){
		
		foreach (UILabel label in todosLabels){
			 Traductor (label);
			// Clears runOnlyOnce on the label's UIStretch so it is not held to a single run after
			// the text changes.
			label.gameObject.GetComponent<UIStretch>().runOnlyOnce = false;
		}
		
		
		
	}

	/// <summary>
	/// Translates from the stored English text, so switching languages back and forth never
	/// compounds. An unknown key leaves the label's text unchanged.
	/// </summary>
	public void Traductor(UILabel label){
		
		if( idioma == Idioma.Chino ){
			string traduccion = TraducirChino(label.textoIngles);
			if( label.textoIngles == "rocket" ){
				print("traduccion  Rocket"+traduccion);
			}
			if(  traduccion != null  ){
				label.text = traduccion;
			}
		}

		if( idioma == Idioma.Espanol ){
			string traduccion = TraducirEspanol(label.textoIngles);
			if(  traduccion != null  ){
				label.text = traduccion;
			}
		}

		if( idioma == Idioma.Ingles ){
			string textoIngles = label.textoIngles ;
			if( textoIngles != null  ){
				label.text = textoIngles;
			}
		}
		
	}

	/// <summary>
	/// Returns null when a Chinese or Spanish lookup fails, rather than the English text.
	/// </summary>
	public string Traductor(string texto){
		
		if( idioma == Idioma.Chino ){
			string traduccion = TraducirChino(texto);
			if(  traduccion != null  ){
				return (traduccion);
			}
		}
		
		if( idioma == Idioma.Espanol ){
			string traduccion = TraducirEspanol(texto);
			if(  traduccion != null  ){
				return (traduccion);
			}
		}
		
		if( idioma == Idioma.Ingles ){
			return (texto);
		}
		
	return null;
	
	}
	
	/// <summary>
	/// Matching ignores case by lowercasing, so "Play" finds "play".
	/// </summary>
	string TraducirChino (string palabra){
		
		if( inglesChino.ContainsKey(palabra.ToLower())  ){
			return (inglesChino[palabra.ToLower()]);
		}else{
			print("No encontrada "+ palabra);
			return null;
		}	
		
	}
	
	
	
	string TraducirEspanol (string palabra){
		
		if( inglesEspanol.ContainsKey(palabra.ToLower())  ){
			return (inglesEspanol[palabra.ToLower()]);
		}else{
			print("No encontrada "+ palabra);
		}	
		
		return null;
	}
}
