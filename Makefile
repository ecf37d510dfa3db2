export LD_LIBRARY_PATH := $(CURDIR)/stubs
export RF_PORT := /tmp/cx7000-rf
export RF_FILE := /tmp/cx7000-rf.txt
RF = socat -u pty,raw,echo=0,link=$(RF_PORT) OPEN:$(RF_FILE),creat,trunc & sleep 1; LD_PRELOAD=$(CURDIR)/stubs/libserialpty.so

test: stubs
	$(RF) dotnet test tests; r=$$?; kill $$!; exit $$r

example: stubs
	dotnet build example
	$(RF) mono example/bin/Debug/net48/example.exe $(RF_PORT) $(BACK) $(PHOTO) $(MEMNO) "$(NAME)"; sleep 1; kill $$!; cat $(RF_FILE); echo; cat CX7000.log

stubs:
	dpkg -s mono-devel socat >/dev/null 2>&1 || (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel socat)
	for s in kernel32 CX7000 serialpty; do gcc -shared -fPIC -o stubs/lib$$s.so stubs/$$s.c; done

.PHONY: test example stubs
