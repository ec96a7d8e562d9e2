using UnityEngine;

//Lista como variaveis do codigo, todos os sons do jogo
public class SoundList {

	public class MUSIC {
		public const string GENTLEMAN_1 = "BullyBunny - Gentleman Them";
		public const string GENTLEMAN_2 = "BullyBunny - Gentleman Theme Var";
		
		public const string IN_GAME_01_1 = "BullyBunny - Main Theme";
		public const string IN_GAME_01_2 = "BullyBunny - Main Theme Var";
		
		public const string IN_GAME_02_1 = "BullyBunny - Main Theme 02";
		public const string IN_GAME_02_2 = "BullyBunny - Main Theme 02 Var";
		
		public const string MENU = "BullyBunny - Menu";
		public const string SCORE = "BullyBunny - Score";
		
		//Retorna a musica em jogo de acordo com o boolean Gentleman
		public static string[] GetInGameMusic(){
			// Never returns the gentleman pair.
			return GetInGameMusic(false);
		}
		//Retorna a musica em jogo de acordo com o boolean Gentleman
		public static string[] GetInGameMusic(bool gentleman){
		
			if(gentleman){
				return new string[]{GENTLEMAN_1,GENTLEMAN_2};
			}else{
				// Range(0,100) gives 0 to 99: 51 to 99 (49 of 100) picks theme 01, 0 to 50 (51 of
				// 100) picks theme 02.
				int rand = Random.Range(0,100);
				
				if(rand > 50){
					return new string[]{IN_GAME_01_1,IN_GAME_01_2};
				}else{
					return new string[]{IN_GAME_02_1,IN_GAME_02_2};
				}
			}
		}
	}
	
	/// <summary>
	/// These fields feed SFXAutoPlay's inspector list, and their order sets the ids it stores.
	/// </summary>
	public class SFX {
		// HIT
		public const string ATAQUE_SUCESSO_1 = "AtaqueSucesso01";
		public const string ATAQUE_SUCESSO_2 = "AtaqueSucesso02";
		public const string ATAQUE_SUCESSO_3 = "AtaqueSucesso03";
		public const string ATAQUE_SUCESSO_4 = "AtaqueSucesso04";
		
		/// <summary>
		/// Static arrays are shared; changing an element changes it for every caller.
		/// </summary>
		public static string[] ATAQUE_SUCESSO = new string[]{ATAQUE_SUCESSO_1,ATAQUE_SUCESSO_2,ATAQUE_SUCESSO_3,ATAQUE_SUCESSO_4};
		// MISS
		public const string ATAQUE_MISS_1 = "Ataque Miss 01";
		public const string ATAQUE_MISS_3 = "Ataque Miss 03";
		
		public static string[] ATAQUE_MISS = new string[]{ATAQUE_MISS_1,ATAQUE_MISS_3};
		// SOM DE CORDAS QUEBRANDO
		public const string ATAQUE_VAZIO_1 = "AtaqueVazio01";
		public const string ATAQUE_VAZIO_2 = "AtaqueVazio02";
		public const string ATAQUE_VAZIO_3 = "AtaqueVazio03";
		
		public static string[] ATAQUE_VAZIO = new string[]{ATAQUE_VAZIO_1,ATAQUE_VAZIO_2,ATAQUE_VAZIO_3};
		// SOM QUANDO O BOTÃO ESTRELA DO GOOGLE PLAY ESTIVE COM O SINGLE ATIVADO
		public const string BOTAO_ESTRELA_SINGLE = "Botao Estrela 03";		
		
		public const string BOTAO_NEXT = "Next 01";
		/// <summary>
		/// Same clip name as TREMIDA_POPUP, so both constants play one sound, while
		/// BOTAO_ESTRELA_SINGLE uses a different clip.
		/// </summary>
		public const string BOTAO_FEEDBACK_NEGATIVO = "Botao Estrela Single";
		
		//Som quando o coelho pula de um componente do cenario para o outro
		public const string COELHO_MOCHILEIRO_CAINDO = "Coelho Mochileiro Caindo 03";
		
		// SOM QUANDO O COELHO MOCHILEIRO ESTÁ CORRENDO
		public const string COELHO_MOCHILEIRO_CORRENDO = "Coelho Mochileiro Correndo 01";
		
		// SOM QUANDO O COELHO NERD ESTÁ CORRENDO
		public const string COELHO_NERD_CORRENDO = "Coelho Nerd Correndo 02 - Copia";
		
		// SOM QUANDO SOMA OS PONTOS
		public const string CONTAGEM_DE_PONTOS_SINGLE = "Contagem de Pontos Single 02";
		
		// SOM QUANDO ENCOSTA NO CORAÇÃO
		public const string HIT = "Hit";
		
		// SOM QUANDO ENCOSTA NA PAREDE
		public const string TONTO = "Tonto";
		
		// SOM DA CARTELA DE NEW HIGH SCORE
		public const string HIGH_SCORE = "High Score 04";
		
		public const string YEAH_SOUND = "YEAH SOUND";
		
		public const string FROTA_ALONGAMENTO 		= "Alongamento 01";
		public const string FROTA_GIRO_EASTEREGG 	= "Movimento Giro 03";
		public const string FROTA_RODINHA			= "Movimento da Roda 02";
		public const string FROTA_PULO				= "Pulo 01";
		public const string GRITO_COELHO_NERD 		= "PopUp 03";
		public const string VAPOR 					= "Vapor do Cano 01";
		
		public const string TREMIDA_POPUP			= "Botao Estrela Single";
	}
}
